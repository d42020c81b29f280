/*
 * When any collider enters its trigger, plays the point sound and text effect, destroys the
 * entering object, credits a special point to ScoreHandler and spawns a particle facing the
 * camera's view.
 */
using UnityEngine;

public class SpecialPoint : MonoBehaviour
{
    public ScoreHandler scoreHandler;
    public SpecialPointTextEffect specialPoint_FX;
    public SoundsManager soundManager;

    private void OnTriggerEnter(Collider obj)
    {
        soundManager.Point_Sound();
        specialPoint_FX.TriggerSpecialEffect(obj.transform.position);
        
        Destroy(obj.gameObject);
        scoreHandler.AssignSpecialPoint();

        // Destroy is deferred to the end of the frame, so obj.transform is still readable here.
        GameObject SP_PointParticle = (GameObject)Instantiate(Resources.Load("SpecialScoreParticle"), obj.transform.position, Quaternion.identity);
        Vector3 mainCam = Camera.main.transform.position;
        mainCam += Camera.main.transform.forward * 10f;
        SP_PointParticle.transform.LookAt(mainCam);
    }
}
