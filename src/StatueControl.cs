/*
 * Colours the statue and pedestal with the proxy's colour for this statue, looked up by object
 * name, at Start and on request. Can also switch the statue to a UI layer with the pedestal and
 * plants hidden.
 */
using UnityEngine;

public class StatueControl : MonoBehaviour {

    [SerializeField]
    protected SpriteRenderer mPedestal;

    [SerializeField]
    protected SpriteRenderer mStatue;

    [SerializeField]
    protected SpriteRenderer[] mPlants;

	// Use this for initialization
	void Start () {
        UpdateStatue();
	}
	
    public void UpdateStatue()
    {
        StatueProxy sProxy = GameFacade.Instance.RetrieveProxy("proxy_statue") as StatueProxy;
        // Unity appends "(Clone)" to instantiated copies. Stripping it keys the lookup by the
        // prefab name, so "Statue(Clone)" becomes "Statue".
        string statueName = gameObject.name.Replace("(Clone)", "");

        Color c = sProxy.GetStatueColor(statueName);

        mStatue.color = c;
        mPedestal.color = c;
    }

    public void SetAsUIMode()
    {
        // Without the includeInactive flag only active objects are returned, so inactive children
        // keep their layer.
        Transform[] cs = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in cs)
        {
            t.gameObject.layer = LayerMask.NameToLayer("GameUI");
        }

        mPedestal.gameObject.SetActive(false);
        foreach (SpriteRenderer sr in mPlants)
        {
            sr.gameObject.SetActive(false);
        }
    }
}
