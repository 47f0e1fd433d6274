using UnityEngine;

public class CharacterToPlayWith : MonoBehaviour {
	public Sprite[] textures;
	// Use this for initialization
	void Awake () {
		// Inventory stores this as a zero-based index, so textures needs one sprite per pencil, in
		// shop order.
		int SelectedIndex = PlayerPrefs.GetInt ("PencilSelected", 0);
		GetComponent<SpriteRenderer> ().sprite = textures [SelectedIndex];
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeCharacter(){
	}
}
