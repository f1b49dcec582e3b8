/*
 * PerformClick calls the method named by clickFunction on clickObject and on all its children,
 * using BroadcastMessage.
 */
using UnityEngine;

public class ClickBehaviour : MonoBehaviour
{
    
	public GameObject clickObject;

	public string clickFunction = "Click";

	private void Start()
	{
	}

	public void PerformClick()
	{
		this.clickObject.BroadcastMessage(this.clickFunction);
	}

	private void Update()
	{
	}
}
