/*
 * Picks which of five attachment masks to show on a post, based on a default height and its
 * neighbours' heights. affMasqueAttaches clears every mask, then asks recupTaillePareBallon for
 * {own height, taller neighbour height} and switches on the first value.
 */
using UnityEngine;

public class poteaBasket : MonoBehaviour {

	public int indice;

	public int palissadeFronton; // 0 ... 1

	// cette fonction affiche les masques des attaches du pare ballon soit de base soit plus embouties ou pliees
	public void affMasqueAttaches(bool bAfficher, palissade paliObjet)
	{
		// Only the first poteauAttaches found on this object or its children is used. Without one,
		// nothing changes.
		poteauAttaches potAttObj = this.gameObject.GetComponentInChildren<poteauAttaches>();
		if (potAttObj != null)
		{
			// All five masks are hidden first so at most one stays visible. Calling with bAfficher
			// false just clears them.
			potAttObj.transform.GetChild(0).gameObject.SetActive(false);
			potAttObj.transform.GetChild(1).gameObject.SetActive(false);
			potAttObj.transform.GetChild(2).gameObject.SetActive(false);
			potAttObj.transform.GetChild(3).gameObject.SetActive(false);
			potAttObj.transform.GetChild(4).gameObject.SetActive(false);

			if (bAfficher)
			{
				int[] tabTaille = recupTaillePareBallon(paliObjet);
				switch (tabTaille[0])
				{
				// Heights 2 and 3 show a mask only when the taller neighbour is lower, e.g. height
				// 3 with neighbours 1 and 2 shows child 1. Heights 4 to 6 always show theirs, and
				// other values show none.
				case 2:
					if (tabTaille[1] < tabTaille[0])
						potAttObj.transform.GetChild(0).gameObject.SetActive(true);
					break;
				case 3:
					if (tabTaille[1] < tabTaille[0])
						potAttObj.transform.GetChild(1).gameObject.SetActive(true);
					break;
				case 4:
					potAttObj.transform.GetChild(2).gameObject.SetActive(true);
					break;
				case 5:
					potAttObj.transform.GetChild(3).gameObject.SetActive(true);
					break;
				case 6:
					potAttObj.transform.GetChild(4).gameObject.SetActive(true);
					break;
				}
			}
		}
	}

	// retourne la hauteur du pare ballon et la hauteur des voisines
	private int[] recupTaillePareBallon(palissade paliObjet)
	{
		int hauteur = 0;
		int hauteurVois = 0;
		int[] tabHauteurVois = new int[2];

		// Both cases differ only in the default height. Any other palissadeFronton returns {0, 0},
		// so no mask appears.
		switch(palissadeFronton)
		{
		case 0:
			hauteur = Global.hauteurPareBallonDefaut0;
			tabHauteurVois[0] = paliObjet.getHauteurPrecNextGrille(indice, -1);
			tabHauteurVois[1] = paliObjet.getHauteurPrecNextGrille(indice, 1);
			hauteurVois = Mathf.Max(tabHauteurVois[0], tabHauteurVois[1]);
			break;
		case 1:
			hauteur = Global.hauteurPareBallonDefaut1;
			tabHauteurVois[0] = paliObjet.getHauteurPrecNextGrille(indice, -1);
			tabHauteurVois[1] = paliObjet.getHauteurPrecNextGrille(indice, 1);
			hauteurVois = Mathf.Max(tabHauteurVois[0], tabHauteurVois[1]);
			break;
		}

		return new int[2] { hauteur, hauteurVois } ;
	}
}
