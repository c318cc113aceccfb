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
}
