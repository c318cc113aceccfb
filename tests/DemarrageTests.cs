using UnityEngine;
using Xunit;

public class DemarrageTests : Banc
{
    [Fact]
    public void GlobalAwakeRemplitPalettesEtTailles()
    {
        Assert.Equal(310, Global.tailleObjets["but"]);
        Assert.Equal(163, Global.profondeurObjets["accessoirePMR"]);
        Assert.Equal("Red Indian - RAL 4002", Global.sCouleursPiste[0]);
        Assert.Equal(Global.tabCouleur[12], Global.couleursPiste[0]);
        Assert.Equal("map0", Global.texturePiste[0].name);
        Assert.Equal(Global.tabTexture[7], Global.texturePiste[7]);
        Assert.Equal(Global.tabNomCouleur[13], Global.sCouleursTerrain[0]);
        Assert.Equal(Global.tabCouleur[15], Global.couleursRaquette[0]);
        Assert.Equal(Global.tabNomCouleur[23], Global.sCouleursBois[1]);
    }

    // The track that piste.Start builds before the designer opens: the platform takes the margins and the lanes at both
    // ends (2400 + 2 x 340 by 1500 + 2 x 340 cm), so the inner lane's curve keeps a radius of 135 cm.
    [Fact]
    public void PisteConstruiteAuDemarrage()
    {
        piste laPiste = Hote.Trouver("Piste").GetComponent<piste>();
        Assert.Equal((3080, 2180), (laPiste.longueurPF, laPiste.largeurPF));
        Assert.Equal(135 / 10f / 30f, Hote.Trouver("ConteneurPiste/pisteNO1").GetComponent<Animation>()["AnimPiste"].time, 4);
    }
}
