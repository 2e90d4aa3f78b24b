/*
 * Each frame, Update turns the object about z so that its up axis points at target. It does this
 * by measuring, in local coordinates, the signed angle from Vector2.left to the target and adding
 * 90. Positon and ToPositon copy the current RectTransform local position into frompostion and
 * gotopostion respectively.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CustomEditorTest : MonoBehaviour
{
    public int num;
    public Vector3 frompostion;
    public Vector3 gotopostion;
    public float time=1;
    public GameObject target;
    private Vector2 basev2 = new Vector2(0, 1);
    public Ease iamgeeasy;
    public Text message;
    // Use this for initialization
    void Start ()
    {
       
    }
	
	// Update is called once per frame
	void Update ()
    {
        Vector2 c = new Vector2(transform.localPosition.x, transform.localPosition.y);
        Vector2 d = new Vector2(target.transform.localPosition.x, target.transform.localPosition.y);

        // The debug line uses world positions, while the rotation angle uses local positions.
        Debug.DrawLine(transform.position, target.transform.position);
        Debug.Log("theta " + VectorAngle(d - c));
        // The angle is measured from Vector2.left; the +90 offset turns it to the object's up axis,
        // so a target straight up gives 0.
        gameObject.transform.rotation = Quaternion.Euler(0, 0, VectorAngle(d - c)+90);
    }
    public void Test(int num)
    {
        Debug.Log(num);
    }
    public void Positon()
    {
        frompostion.x = GetComponent<RectTransform>().localPosition.x;
        frompostion.y = GetComponent<RectTransform>().localPosition.y;
        frompostion.z = GetComponent<RectTransform>().localPosition.z;
    }
    public void ToPositon()
    {
        gotopostion.x = GetComponent<RectTransform>().localPosition.x;
        gotopostion.y = GetComponent<RectTransform>().localPosition.y;
        gotopostion.z = GetComponent<RectTransform>().localPosition.z;
    }
    /// <summary>
    /// 求角度 
    /// </summary>
    private float VectorAngle(Vector2 to)
    {
        Vector2 from = Vector2.left;

        float angle;
        Vector3 cross = Vector3.Cross(from, to);
        angle = Vector2.Angle(from, to);
        // Vector2.Angle is unsigned, from 0 to 180, so the sign comes from the z of the cross
        // product. For to = (0, 1), z = -1, which gives -90, and -90 + 90 = 0 in Update. For to =
        // (1, 0), z = 0, which gives -180, and -180 + 90 = -90, pointing right.
        return cross.z > 0 ? angle : -angle;
    }
}
