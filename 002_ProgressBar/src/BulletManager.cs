/*
 * Moves a pooled bullet along its own up axis every frame and hands it back to ObjectPool when its
 * trigger meets another object. The case is chosen by that object's name: the border recycles it
 * after one second, and enemies and walls recycle it on a zero-length wait.
 */
using System.Collections;
/// <summary>
/// 子弹脚本
/// 用于子弹的释放
/// 子弹的移动
/// 销毁
/// </summary>
using UnityEngine;
public class BulletManager : MonoBehaviour {
    public int BulletId;
    public float BulletSpeed = 50;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Translate works in local space by default, so the bullet follows its rotation.
        // Multiplying by deltaTime keeps the speed per second, not per frame: 50 × 0.02 s gives 1
        // unit per frame.
        transform.Translate(Vector3.up *BulletSpeed * Time.deltaTime);
	}
    /// <summary>
    ///  检测碰撞
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name.Equals("Border"))
        {
            StartCoroutine(AutoRecycle());
        }
        else if (col.gameObject.name.Contains("Enemy"))
        {
            StartCoroutine(Recycle());
            Debug.Log(col.gameObject.name + " : " + name + " : " + Time.time);

        }
        else if (col.gameObject.name.Contains("wall"))
        {
            StartCoroutine(Recycle());
            Debug.Log(col.gameObject.name + " : " + name + " : " + Time.time);

        }
        else if (col.gameObject.name.Equals("Equip"))
        {
           
        }
        else if (col.gameObject.name.Equals("Item"))
        {
            
        }
    }
    #region 协程方法
    IEnumerator AutoRecycle()
    {
        yield return new WaitForSeconds(1.0f);
        ObjectPool.GetInstance().RecycleObj(gameObject);
    }
    /// <summary>
    /// 回收自己
    /// </summary>
    /// <returns></returns>
    IEnumerator Recycle()
    {
        yield return new WaitForSeconds(0.0f);
        ObjectPool.GetInstance().RecycleObj(gameObject);
    }
    #endregion

    private void OnEnable()
    {

    }
}
