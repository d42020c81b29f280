/*
 * Casts a ray from a screen point through the camera and buys the ShopItem on the object it hits.
 */
using UnityEngine;

public class Buy : MonoBehaviour {

	public Camera thisCamera;

	public void RaycastToBuy(Vector2 coordinates){
		Ray ray = thisCamera.ScreenPointToRay(coordinates);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)){ 
			hit.transform.GetComponent<ShopItem>().BuyObject();
		}
	}

}
