/*
 * An editor helper that rebuilds a row of ground tiles: it deletes every child, then instantiates
 * GroundWidth copies of obj as children spaced 21.8 apart on x.
 */
using UnityEngine;

public class MyGround : MonoBehaviour {

    public int GroundWidth;
    public Object obj;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {



	}

    
    public void BuildGround()
    {
        print(GroundWidth + "个");

        float interval = 21.8f;     
        

        //清空所有子物体

        while (this.transform.childCount > 0)
        {

            // Destroying children while enumerating them can skip some, so the outer while repeats
            // until none remain.
            foreach (Transform child in this.transform)
            {

                //编辑模式下必须用DestroyImmediate来立即销毁子游戏物体
                DestroyImmediate(child.gameObject);
            }

        }

        //在X轴上按适当间距复制ground
        for (int i = 0; i < GroundWidth; i++)
        {

            // z also grows with i; for example, the third tile (i=2) sits at (43.6, 0, 2).
            GameObject clone = Instantiate(obj, new Vector3(interval * i, 0, i), Quaternion.identity) as GameObject;
            clone.transform.parent = this.transform;

        }   
    }
}
