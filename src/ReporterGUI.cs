/*
 * Passes Unity's OnGUI callback to the Reporter on the same GameObject, which is looked up once in
 * Awake.
 */
using UnityEngine;


public class ReporterGUI : MonoBehaviour
{
	private Reporter reporter;

	// Use this for initialization
	private void Awake()
	{
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	private void OnGUI()
	{
		reporter.OnGUIDraw();
	}
}
