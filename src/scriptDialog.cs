/*
 * Scales a dialog in and out driven by status: -1 idle, 0 growing, 1 open, 2 shrinking. showDialog
 * sets the text and hides buttons by type, and closeDialog starts the shrink, after which the
 * object is deactivated.
 */
using UnityEngine;

public class scriptDialog : MonoBehaviour {
    public GameObject letext;
    public GameObject btnOK;
    public GameObject btnYes;
    public GameObject btnNo;
    private float scale;
    private int status = -1;
    private int typeDialog;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // At 8 per second, growing from 0.1 to 1 takes about 0.11 seconds.
        if (status == 0) {
            scale += 8f * Time.deltaTime;
            if (scale > 1f) {
                scale = 1f;
                status = 1;
            }
        } else if (status == 2) {
            scale -= 8f * Time.deltaTime;
            if (scale < 0.1f) {
                scale = 0.1f;
                // Deactivating stops further Update calls, so status must return to -1 in this
                // same frame.
                gameObject.SetActiveRecursively(false);
                status = -1;
            }
        }
        transform.localScale = new Vector3(scale, scale, 1f);
    }

    public void showDialog(string text, int t) {
        scale = 0.1f;
        transform.localScale = new Vector3(scale, scale, 1f);
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);

        letext.GetComponent<UILabel>().text = text;
        status = 0;
        // Type 2 hides Yes and No, leaving OK; any other type hides OK.
        if (t == 2) {
            btnYes.SetActiveRecursively(false);
            btnNo.SetActiveRecursively(false);
        } else {
            btnOK.SetActiveRecursively(false);
        }
        typeDialog = t;
    }

    public void closeDialog() {
        status = 2;
    }

    public int getTypeDialog() {
        return typeDialog;
    }

    public int getStatus() {
        return status;
    }
}
