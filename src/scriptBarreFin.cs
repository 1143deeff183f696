using UnityEngine;

public class scriptBarreFin : MonoBehaviour {
    public UISprite sprite;

    // Use this for initialization
    void Start() {
    }

    public void setBarreFin(float y) {
        sprite = GetComponent<UISprite>();
        gameObject.transform.parent = GameManager.Instance.panelE.transform;
        float sc = GameManager.Instance.limMonde * 2;

        sprite.MakePixelPerfect();
        // Keeps the sprite's pixel-perfect aspect ratio while its width is set to twice limMonde.
        float yx = sprite.transform.localScale.y / sprite.transform.localScale.x;
        transform.localScale = new Vector3(sc, sc * yx, transform.localScale.z);
        transform.localPosition = new Vector3(0, y + (transform.localScale.y * 0.9f), 0);
    }

    // Update is called once per frame
    void Update() {
        // Scrolls only in GAME, moving in world y by getDefilSpeed units per second.
        if (GameManager.Instance.getStatus() != GameManager.Instance.GAME)
            return;
        updateMove();
    }

    protected void updateMove() {
        float newY = transform.position.y + GameManager.Instance.getDefilSpeed() * Time.deltaTime;
        transform.position = new Vector3(transform.position.x, newY, transform.position.z);
    }
}
