/*
 * Holds the ball textures and prices that GameShop indexes in parallel.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {

    public Texture[] ballTextures;
    public int[] ballPrice;

	private void Awake()
	{
		// On a length mismatch all prices are replaced, not just the missing ones, so every ball
		// then costs 100.
		if(ballPrice.Length != ballTextures.Length)
        {
            Debug.LogError("Ball Prices and Ball Textures Size does not match! Please make sure that the array has the same size. Setting a default Value of 100");
            ballPrice = new int[ballTextures.Length];
            for (int i = 0; i < ballPrice.Length; i++)
            {
                ballPrice[i] = 100;
            }
        }
	}

	void Update () {
		
	}
}
