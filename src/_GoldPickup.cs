using UnityEngine;

public class _GoldPickup : MonoBehaviour 
{
	public AudioClip GoldSound;
	public int GoldValue = 1;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player")
		{
			GetComponent<AudioSource>().PlayOneShot(GoldSound);
		
			int gold = PlayerPrefs.GetInt("Currency");
			PlayerPrefs.SetInt ("Currency", gold + GoldValue);

			// Hiding only the renderer keeps the AudioSource alive so the pickup sound can finish
			// before the object is destroyed.
			GetComponent<Renderer>().enabled = false;
			
			DestroyObject(this.gameObject, GoldSound.length);
		}
	}
}
