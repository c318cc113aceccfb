using UnityEngine;

public class ChangeSpriteMenu : MonoBehaviour {
	private Sprite menu2;
	private Sprite[] sprites;

	// Use this for initialization
	void Start() {
		// Objects whose name contains "2" use the step 2 sheet. All others use step 3.
		if (this.gameObject.name.Contains ("2")) {
            //si on met pour l'etape 3 et 2 ce sera le meme (read doc)
            sprites = Resources.LoadAll<Sprite>("UI/footer/footer-etape2-all-536x226");
        }
		else { 
			sprites = Resources.LoadAll<Sprite>("UI/footer/footer-etape3-all-526x226");
		}
    }

	public void ouvrirMenu(){
        // The sheet needs at least two slices: index 1 is the open look, index 0 the closed one.
        this.gameObject.GetComponent<UnityEngine.UI.Image>().overrideSprite = sprites[1];
	}
	public void fermerMenu(){
        this.gameObject.GetComponent<UnityEngine.UI.Image>().overrideSprite = sprites[0];
	}
}
