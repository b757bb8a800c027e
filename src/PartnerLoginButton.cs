/*
 * Pairs a partner kind with the UIButton required on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class PartnerLoginButton : MonoBehaviour
{
	public PartnerKind partner;
	
	public UIButton button;
	
    /// <summary>
    /// Unity never calls this itself; button stays unset until something calls it.
    /// </summary>
    public void ManualAwake()
    {
		button = this.GetComponent<UIButton>();
	}
}
