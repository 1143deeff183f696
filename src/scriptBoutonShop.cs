/*
 * Shows the affordable item count on the shop button and deactivates the button and its label once
 * the count is 0 or -1; once inactive, Update no longer runs, so it cannot bring them back.
 */
using UnityEngine;

public class scriptBoutonShop : MonoBehaviour {
    public UILabel labelNum;
    void OnEnable() {
    }

    // Update is called once per frame
    void Update() {
        if (VarsManager2.Instance == null)
            return;
        if (VarsManager2.Instance.nbrBuySomething > 0) {
            labelNum.text = "" + VarsManager2.Instance.nbrBuySomething;
        } else {
            gameObject.active = false;
            labelNum.gameObject.active = false;
        }
    }
}
