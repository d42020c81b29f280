using UnityEngine;

/// <summary>
/// Drives the player: it rises into place, rolls forward, turns the tube 45 degrees per jump and
/// checks whether the ball has left the current platform.
/// </summary>
public class GameControls : MonoBehaviour {

	public PlatformSpawner platformSpawner;
	public GameEventsManager gameEventsManager;
	public static ScoreHandler scoreHandler;

	private int currentIndex;
	public float rotationSpeed = 200;
	public float movementSpeed = 5;
	public Vector3 targetEulerRotation = Vector3.zero;

	public Transform ball;

	public Transform Sphere;

	public PlatformAI currentPlatform;
	public PlatformAI nextPlatform;


	public bool Ball_Jump;
	public float Ball_jumpHeight = -2.25f;
	public float Ball_DownPosition = -3.65f;
	public bool Ball_Ground = true;
	public bool death; 
	public bool retryScreen;
	private float deathFallSpeed = 10;

	public RotatingBallEffect rotatingBallEffect;
	public SoundsManager soundManager;

	void Awake () {
		// Obtengo la primera plataforma de la lista de Plataformas
		currentPlatform = platformSpawner.AllPlatforms[0]; 
		scoreHandler = gameEventsManager.scoreHandler;
		// The first platform is read from the inspector-assigned spawner. After that, the
		// manager's spawner is used.
		platformSpawner = gameEventsManager.platformSpawner;
		
	}

	// Update is called once per frame
	void Update () {

		// -- Realizar Rotación Inicial del Personaje --
		
		Vector3 rotation = transform.eulerAngles;
		// Intro phase: while tilted on x, the ball is detached so the tilt does not carry it. It
		// is reattached once x reaches 0.
		if(rotation.x > 0){
			// Movimiento inicial de la bola, se levanta.
			rotation.x = Mathf.MoveTowards(rotation.x, 0, 15 * Time.deltaTime);
			
			transform.eulerAngles = rotation;
			ball.parent = null;
			
			// Cuando llegue a 0 le vuelvo a poner la animación del cilindro ColorChange grande (antes estaba en el Awake) y termina la función Update
			if(rotation.x <= 0){
				ball.parent = transform;
				rotatingBallEffect.enabled = true;
			}
		}else{
			
			
			//Empieza movimiento del Player hacia adelante
			Vector3 ballPos = ball.localPosition;
			
			// -- Realizar Rotación del Jugador cada vez que pulsemos --
			Vector3 eulerRotation = transform.eulerAngles;
			// MoveTowardsAngle takes the shorter way round, so targets that pass 360 in 45-degree
			// steps still turn smoothly.
			eulerRotation.z = Mathf.MoveTowardsAngle(eulerRotation.z, targetEulerRotation.z, rotationSpeed * Time.deltaTime);
			
			transform.eulerAngles = eulerRotation;
			
			
			//---  Verificar límites ---
			//Posición de la Pelota
			float ballPosZ = Sphere.position.z;
			//Posición Plataforma actual
			float limit2 = currentPlatform.transform.position.z + currentPlatform.BoundZ / 2 + 0.15f;
			// The platform spans its centre z plus or minus half BoundZ, with 0.15 of leeway. For
			// example, centre 10 and BoundZ 2 give 8.85 to 11.15.
			float limit1 = currentPlatform.transform.position.z - currentPlatform.BoundZ / 2 - 0.15f;
			
			
			// X -->  IZQUIERDA <-->  DERECHA  <--
			if(ballPosZ > limit2 &&  Ball_Ground == true && death == false){
				soundManager.Death_Sound();
				death = true;
			}
			
			// During a jump the ball is still behind the next platform, so falling short only
			// counts once the jump has peaked.
			if(ballPosZ < limit1 && Ball_Jump == false && death == false){
				soundManager.Death_Sound();
				death = true; 
			}
			
			if(death == true){
				
				Die(ballPos);
				return; // Terminar función Update con return para que no me solape la caída con el movimiento de saltar
			}
			
			if(Input.GetMouseButtonDown(0)){
				
				// Only one jump at a time: taps are ignored until the ball has landed again.
				if(Ball_Jump == false &&  Ball_Ground == true){
					Ball_Jump = true;
					Ball_Ground = false;
					
					
					// RotatePlayer advances currentPlatform, so from the next frame the edge
					// checks measure against the next platform.
					RotatePlayer();
					
					soundManager.Jump_Sound();
					
					//Añadir score cada vez que la bola pasa a otro cubo
					scoreHandler.AssignPoint();
					
				}
			}

			
			// The rise ends at Ball_jumpHeight, then the fall below brings the ball to
			// Ball_DownPosition and sets Ball_Ground.
			if(Ball_Jump == true &&  Ball_Ground == false){
				Jump(ballPos);
			}
			
			if(Ball_Jump == false &&  Ball_Ground == false){
				Fall(ballPos);
			}  
			
			
			
		
		
			// Permite movimiento del personaje sin parar
			transform.position += Vector3.forward * movementSpeed * Time.deltaTime;
			
		}
		
		
	}



	private void Die(Vector3 ball_position){

		if (retryScreen) {
			return;
		}


		// The ball sinks at deathFallSpeed units per second. Once it passes y -9, the retry screen
		// opens once, guarded by retryScreen.
		ball_position.y -= deathFallSpeed * Time.deltaTime;
		ball.localPosition = ball_position;
		
		if(ball.localPosition.y < -9 && death == true && retryScreen == false){

			Debug.Log("DIED: Activating Retry Screen");
			retryScreen = true;
			gameEventsManager.ActivateRetryScreen();
		}
		
	}

	private void Jump(Vector3 ballPosition){
		
		// Speed is the remaining distance times 10 plus 3, which eases the ball out. For example,
		// from -3.65 up to -2.25 it starts at 17 units per second.
		float v = 10 * (Ball_jumpHeight - ballPosition.y) + 3;
		ballPosition.y = Mathf.MoveTowards(ballPosition.y, Ball_jumpHeight, v*Time.deltaTime);
		ball.localPosition = ballPosition;
		
		if(ballPosition.y == Ball_jumpHeight){
			Ball_Jump = false;
		}
	}
	
	private void Fall(Vector3 ballPosition){
		
		// This mirrors the rise: from -2.25 down to -3.65 the fall starts at 17 units per second.
		float v =  10 * (ballPosition.y  - Ball_DownPosition) + 3;
		ballPosition.y = Mathf.MoveTowards(ballPosition.y, Ball_DownPosition, v*Time.deltaTime);
		ball.localPosition = ballPosition;
		
		if(ballPosition.y == Ball_DownPosition){
			Ball_Ground = true;
		}
		
	}
	
	/// <summary>
	/// Moves currentPlatform to the next entry in AllPlatforms and turns the target rotation 45
	/// degrees toward the next platform's quadrant.
	/// </summary>
	private void RotatePlayer () {
		
		// Almaceno los valores X de las plataformas
		int QuadrantCurrent = currentPlatform.QuadrantValue;
		

		
		// Busco el indice de la plataforma actual
		for(int i = 0; i < platformSpawner.AllPlatforms.Length; i++){
			if(platformSpawner.AllPlatforms[i] == currentPlatform){
				currentIndex = i;
			}
		}

		// Guardo la Plataforma siguiente
		nextPlatform = platformSpawner.AllPlatforms[currentIndex + 1];
		
		int QuadrantNext = nextPlatform.QuadrantValue;


		Debug.Log(QuadrantCurrent + " " + QuadrantNext);
		
		currentPlatform = nextPlatform;
		
		
		if(QuadrantCurrent == 0 && QuadrantCurrent == 1){
			RotateAngle(1);
		}else if(QuadrantCurrent == 0 && QuadrantNext == 7){
			RotateAngle(-1);
		}else if(QuadrantCurrent == 7 && QuadrantNext == 0){
			RotateAngle(1);
		}else if(QuadrantCurrent == 7 && QuadrantNext == 6){
			RotateAngle(-1);
		}else if(QuadrantCurrent < QuadrantNext){
			RotateAngle(1);
		}else{
			RotateAngle(-1);
		}
	}

	/// <summary>
	/// Rebuilds the platforms starting from the current one.
	/// </summary>
	public void RespawnFromCurrent(){


		platformSpawner.RespawnAll(currentPlatform);

		currentIndex = 0;

	}
	
	private void RotateAngle(int multiplier){
		
		// Eight quadrant steps of 45 degrees make one full turn.
		targetEulerRotation.z += 45*multiplier;
	}
	
}
