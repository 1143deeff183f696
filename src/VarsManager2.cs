/*
 * Persistent singleton holding shared game values and the number of shop prices the saved balance
 * can cover. That number is computed lazily: Awake sets nbrBuySomething to -1 and Update
 * recomputes it while it stays -1, so setting it back to -1 forces a recount. Static helpers pass
 * an id to PluginScript and remember it in lastPubID so HidePub can use it later.
 */
using UnityEngine;

public class VarsManager2 : MonoBehaviour {
    private static VarsManager2 instance;

    public int NBWORLD;
    public int level;
    public int world; 
    public bool splash;
    public int home;

    public bool ask4rateAtLEVELS;
    public int loadScene = 0;
    /// <summary>
    /// Static, so it persists past any instance; -1 means nothing has been shown.
    /// </summary>
    public static int lastPubID = -1;

    public int nbrBuySomething;
    public int[] listPrixItem;

    public static void HidePub() {
        if (lastPubID > -1) {
            PluginScript.Instance.hidePub(lastPubID);
        }
    }

    public static void ShowPub(int id) {
        // Negative ids are ignored and leave lastPubID unchanged.
        if (id > -1) {
            PluginScript.Instance.showPub(id, 0, 0);
            lastPubID = id;
        }
    }

    public VarsManager2() { }
    
    void Awake() {
        if (instance != null && instance != this) {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(instance);
        nbrBuySomething = -1;
        home = 1;
        NBWORLD = 10;
    }

    void Update() {
        if (nbrBuySomething == -1) {
            computeBuySomething();
        }        
    }

    public void computeBuySomething() {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so a new player only counts prices
        // of 0.
        int tuneBal = PlayerPrefs.GetInt("laTune");

        int nbr = 0;
        for (int i = 0; i < Instance.listPrixItem.Length; i++) {
            // Prices of -1 are skipped and a price equal to the balance is counted. For
            // example, a balance of 100 with prices {50, 100, -1} gives 2.
            if (Instance.listPrixItem[i] <= tuneBal && Instance.listPrixItem[i] != -1)
                nbr++;
        }
        // An empty price list yields -1, which makes Update call this method again every frame.
        if (Instance.listPrixItem.Length == 0)
            nbr = -1;
        nbrBuySomething = nbr;
    }

    public static VarsManager2 Instance {
        get {
            return instance;
        }
    }
}
