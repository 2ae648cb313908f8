/*
 * Sets an object's z to its y plus baseValue, in local or world space, so objects lower on screen
 * get a smaller z. It runs once in Awake and again every frame while isUpdate is set.
 */
using UnityEngine;

public class FindZ : MonoBehaviour {
    //是否随着父结点更新
    public bool isUpdate;

    public bool isLocal = true;

    public float baseValue;

	void Awake () {
        SetZ();
	}

    void Update()
    {
        if (isUpdate)
        {
            SetZ();
        }
    }

    protected void SetZ()
    {
        if (isLocal)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.y + baseValue);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y + baseValue);
        }
    }

}
