/*
 * Holds a platform on its quadrant: each frame it snaps rotation to the quadrant's entry in
 * QuadrantValues and slides x and y toward its position at 60 units per second, leaving z to
 * PlatformSpawner.
 */
using UnityEngine;

public class PlatformAI : MonoBehaviour
{
    public int QuadrantValue;
    public float BoundZ;
    public MeshRenderer meshRenderer;
    float movementSpeed = 60f;

    public void StretchMesh(int value)
    {
        Vector3 newScale = transform.localScale;
        newScale.z = value;
        transform.localScale = newScale;

        // Read after rescaling, so the spawner's spacing uses the stretched length.
        BoundZ = meshRenderer.bounds.size.z;
    }

    private void Update()
    {
        //puts on the right quadrant
        Vector3 endPos = new Vector3(QuadrantValues.QuadrantPositions[QuadrantValue].x, QuadrantValues.QuadrantPositions[QuadrantValue].y, transform.position.z);

        Vector3 endRotation = QuadrantValues.QuadrantRotations[QuadrantValue];

        if(transform.eulerAngles != endRotation)
        {
            transform.eulerAngles = endRotation;
        }

        if (transform.position != endPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, endPos, movementSpeed * Time.deltaTime);
        }
    }

    public void ForceReset()
    {
        QuadrantValue = 0;
        // Unlike Update, this also sets z to 0 and jumps there at once.
        Vector3 endPos = new Vector3(QuadrantValues.QuadrantPositions[QuadrantValue].x, QuadrantValues.QuadrantPositions[QuadrantValue].y, 0);

        Vector3 endRotation = QuadrantValues.QuadrantRotations[QuadrantValue];

        transform.eulerAngles = endRotation;
        transform.position = endPos;
    }
}
