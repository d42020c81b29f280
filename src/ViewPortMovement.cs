using UnityEngine;

public class ViewPortMovement : MonoBehaviour {
	
	public Transform parentReference;
	public float offset = -100;
	private Camera camera;
	
	// Use this for initialization
	void Start () {
		camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		// Only the viewport x follows the parent x plus offset. The rest of the rect is kept.
		camera.rect = new Rect( parentReference.position.x + offset ,  camera.rect.y , camera.rect.width , camera.rect.height  );
	}
}
