/*
 * Represents one buyable ball on a shop platform: GameShop sets its texture, ID and price,
 * BuyObject spends special coins once and afterwards only selects it, and selecting copies its
 * texture to the player and menu spheres and saves the choice.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

    public MeshRenderer ballRenderer;
    Material ballMaterial;
    public int itemId;
    public TextMesh priceTextMesh;
    public ShopManager shopManager;
    public ScoreHandler scoreHandler;
    public GameObject playerSphere;
    public GameObject menu_Sphere;
    public SpriteRenderer lockerImage;

    public bool AlreadyBought;

    int price;

	private void Awake()
	{
        // Renderer.material gives this renderer its own material copy, so changing the texture
        // leaves other platforms sharing the asset untouched.
        ballMaterial = ballRenderer.material;
	}

	public void SetTexture(Texture textureAssigned,int textId, int priceValue)
    {
        itemId = textId; 
        ballMaterial.mainTexture = textureAssigned;
        price = priceValue;
        priceTextMesh.text = price.ToString();
    }

    public void BuyObject()
    {
        if (AlreadyBought)
        {
            ActivateShopItem();
            return;
        }

        // With too few coins nothing happens and no message is given.
        if (scoreHandler.SpecialScore >= price)
        {
            scoreHandler.BuyItem(price, itemId);
            ActivateShopItem();
            AlreadyBought_Function();
        }
    }

    public void AlreadyBought_Function()
    {
        AlreadyBought = true; 
        priceTextMesh.gameObject.SetActive(false);
        Color newColor = lockerImage.color;
        newColor.a = 0f;
        lockerImage.color = newColor;
    }

    public void ActivateShopItem()
    {
        playerSphere.GetComponent<MeshRenderer>().material.mainTexture = ballMaterial.mainTexture;
        menu_Sphere.GetComponent<MeshRenderer>().material.mainTexture = ballMaterial.mainTexture;
        scoreHandler.SaveUsingBallID(itemId);
    }
}
