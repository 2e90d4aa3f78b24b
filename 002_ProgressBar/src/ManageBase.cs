/*
 * Base panel whose virtual Show and Hide only activate or deactivate its GameObject.
 */
using UnityEngine;

public class ManageBase : MonoBehaviour
{
    public virtual void Show()
    {
        this.gameObject.SetActive(true);
    }
    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
