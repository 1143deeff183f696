/*
 * Animates a marker sprite that fades in, pulses in scale while fully visible, and fades out and
 * destroys itself after del is called. setAttention must run first, since until it sets initScale
 * Update returns early and sprite is still null.
 */
using UnityEngine;

public class scriptAttention : MonoBehaviour {
    private UISprite sprite;
    private float initScale;
    private float scaleMove;
    private bool scaleSens;
    private float alpha;
    private bool delete;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // initScale stays 0 until setAttention runs.
        if (initScale == 0)
            return;
        if (alpha >= 1) {
            // scaleMove swings between about -0.05 and +0.05 at 0.5 per second, so the scale
            // pulses around 0.5 with a full cycle of roughly 0.4 seconds.
            if (scaleSens) {
                scaleMove += 0.5f * Time.deltaTime;
                transform.localScale = new Vector3(initScale + scaleMove, initScale + scaleMove, transform.localScale.z);
                if (scaleMove > 0.05f) {
                    scaleSens = false;
                }
            } else {
                scaleMove -= 0.5f * Time.deltaTime;
                transform.localScale = new Vector3(initScale + scaleMove, initScale + scaleMove, transform.localScale.z);
                if (scaleMove < -0.05f) {
                    scaleSens = true;
                }
            }
        }
        // Fading out at 5 per second takes about 0.2 seconds from full; fading in at 7 per second
        // takes about 0.14 seconds.
        if (delete) {
            alpha -= 5f * Time.deltaTime;
            if (alpha <= 0f) {
                Destroy(gameObject);
            }
        } else if (alpha < 1f) {
            alpha += 7f * Time.deltaTime;
            if (alpha > 1)
                alpha = 1f;
        }

        sprite.alpha = alpha;
    }

    public void setAttention(float x) {
        sprite = GetComponent<UISprite>();
        gameObject.transform.parent = GameManager.Instance.panelB.transform;
        float sc = 0.5f;


        transform.localScale = new Vector3(sc, sc, transform.localScale.z);

        // Places the marker just below limMondeV, for example a limit of 5 with scale 0.5 gives y
        // = 5 - 0.25 - 0.45 = 4.3.
        transform.localPosition = new Vector3(x, GameManager.Instance.limMondeV - (transform.localScale.y / 2) - 0.45f, 0);

        sprite.alpha = alpha;

        initScale = sc;
    }

    public void del() {
        delete = true;
    }

    public bool isDel() {
        return delete;
    }
}
