/*
 * Runs the endless track as a fixed pool of platforms in AllPlatforms, ordered from nearest to
 * farthest. Start copies the inspector poses of the first eight platforms into the QuadrantValues
 * tables, then lays all platforms end to end along z, each one quadrant step from its predecessor
 * and pushed outward so PlatformAI slides it into place. Each frame it checks whether the front
 * platform is behind the player transform; if so, the next frame rotates the array and moves that
 * platform in front of the last one. RespawnAll reorders the pool around a given platform and
 * rebuilds the layout.
 */
using UnityEngine;

public class PlatformSpawner : MonoBehaviour
{
    public GameEventsManager gameEventsManager;

    public static Transform MainCamera;
    public static ScoreHandler scoreHandler;
    public PlatformAI[] AllPlatforms;
    public static Transform PlatformsContainer;
    public static int CurrentQuadrant;
    public static PlatformAI firstPlatform;
    static readonly int maxQuadrants = 8;
    public int specialPointProbability = 15;
    public int ChangeColorAfterXPoints = 10;
    /// <summary>
    /// Set by NeedPooling and handled by Update on the next frame; the early return there means at
    /// most one platform is recycled per frame.
    /// </summary>
    public static bool NeedPoolingNow;
    public int maxZVariation = 2;
    
    public string StoreGameURL = "https://play.google.com/store/apps/details?id=com.example.twist&hl=en";
    public string FacebookUrl = "https://www.facebook.com/ExampleStudio/";
    public string TwitterURL = "https://twitter.com/ExampleStudio";
    private void Start()
    {
        MainCamera = gameEventsManager.playerTransform;
        scoreHandler = gameEventsManager.scoreHandler;
        scoreHandler.SetChangeColorXValues(ChangeColorAfterXPoints);
        PlatformsContainer = gameEventsManager.platformsContainer;

        InitializePlatforms();
    }

    private void Update()
    {
        if (NeedPoolingNow)
        {
            Pool();
            NeedPoolingNow = false;
            return;
        }
    
        NeedPooling();
    }

    public void Pool()
    {
        //Separo a primeira plataforma
        firstPlatform = AllPlatforms[0];
        //Esta sera a referenciada para a spawnpoint
        PlatformAI lastPlatform = AllPlatforms[AllPlatforms.Length - 1];
        
        //Shifto o array
        for (int i = 0; i < AllPlatforms.Length - 1; i++)
        {
            AllPlatforms[i] = AllPlatforms[i + 1];
        }

        //Boto a que sai no final do array
        AllPlatforms[AllPlatforms.Length - 1] = firstPlatform;

        //Transformo a plataforma que enviamos para frente em "nova"
        SpawnPlatformForward(lastPlatform,firstPlatform);
    }

    //Spawn a new platform according to quadrant rules
    void SpawnPlatformForward(PlatformAI lastPlatform, PlatformAI platformToshift)
    {
        //Randomize size
        platformToshift.StretchMesh(UnityEngine.Random.Range(1, maxZVariation + 1));

        //Get the transform
        Vector3 newPosition = lastPlatform.transform.position;

        // Half of each length puts the platforms edge to edge; BoundZ values 2 and 1 add 1.5 to z.
        newPosition.z += (lastPlatform.BoundZ / 2 + platformToshift.BoundZ / 2);

        //Atribui
        platformToshift.transform.position = newPosition;
        //Gera uma nova quadrante ---------------------

        int newQuadrantValue = lastPlatform.QuadrantValue;

        //Randomiza entre -45 e +45 graus no eixo Z
        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            newQuadrantValue--;
        }
        else
        {
            newQuadrantValue++;
        }

        // Wraps the eight-step ring: 7 + 1 becomes 0 and 0 - 1 becomes 7.
        if (newQuadrantValue >= maxQuadrants)
        {
            newQuadrantValue -= maxQuadrants;
        }
        else if (newQuadrantValue < 0)
        {
            newQuadrantValue += maxQuadrants;
        }

        platformToshift.QuadrantValue = newQuadrantValue;

        // The recycled platform is now the last entry, and recycled platforms start 30 units out.
        PushPlatformInTheSky(AllPlatforms.Length - 1, platformToshift.QuadrantValue, false);
    }

    void NeedPooling()
    {
        //a min de pooling e o centro da primeira plataforma se passar do centro da camera, trocamos
        Vector3 firstPos = AllPlatforms[0].transform.position;
        // Tests the far end, so a platform is recycled only after the player passes it entirely:
        // centre z 10 with BoundZ 4 gives 12, reached once the player z is 12.
        firstPos.z += AllPlatforms[0].BoundZ/2;

        float dist = firstPos.z - MainCamera.position.z;

        if (dist <= 0)
        {
            NeedPoolingNow = true;
        }

    }

    void InitializePlatforms()
    {
        QuadrantValues.InitializeQuadrantValues();

        int Quad = 0;
        
        for (int i = 0; i < AllPlatforms.Length; i++)
        {
            //8 equals 0
            if (i < maxQuadrants)
            {
                //Iguala aos valores das plataformas que estao no inspector
                QuadrantValues.QuadrantPositions[i] = AllPlatforms[i].transform.position;
                // The inspector placement of the first eight platforms defines the quadrant
                // layout; with fewer than eight, the remaining entries stay zero.
                QuadrantValues.QuadrantRotations[i] = AllPlatforms[i].transform.eulerAngles;
            }
            
            // i modulo 8 via integer division: i = 10 gives 10 - 8 * 1 = 2.
            Quad = i - (maxQuadrants * (i/maxQuadrants));

            AllPlatforms[i].QuadrantValue = Quad;
            AllPlatforms[i].transform.parent = PlatformsContainer;
        }

        StartPlatformSetup();
    }

    void StartPlatformSetup()
    {

        StartRandomizeQuadrantValues();

        for (int i = 0; i < AllPlatforms.Length; i ++)
        {
            if(i > 0)
            {
                StartSpawnPlatform(i);
            }
            else
            {
                // Platform 0 keeps its position and quadrant and gets z scale 3; all later
                // platforms are placed from it.
                AllPlatforms[i].StretchMesh(3);
            }
        }

    }

    void StartRandomizeQuadrantValues()
    {
        // Subtracting 2 before the later increment nets one step back, otherwise one step forward:
        // platform 1 gets 1 or 7, and after 7 platform 2 gets 6 or, through the wrap of 8, 0.
        CurrentQuadrant = 1;

        for (int i = 1; i < AllPlatforms.Length; i++)
        {
            int rand = Random.Range(0, 2);

            if (rand == 0)
            {
                //The AI must work only on logical rotation. Meaning that rotating 45deg will 
                //allow the the platform to be behind or in its sides.
                CurrentQuadrant -= 2;
            }

            if (CurrentQuadrant >= maxQuadrants)
            {
                CurrentQuadrant -= maxQuadrants;
            }
            else if (CurrentQuadrant < 0)
            {
                CurrentQuadrant += maxQuadrants;
            }

            AllPlatforms[i].QuadrantValue = CurrentQuadrant;

            CurrentQuadrant++;
        }
    }

    void StartSpawnPlatform(int platformIndex)
    {
        //RandomPosition
        AllPlatforms[platformIndex].StretchMesh(Random.Range(1, maxZVariation + 1));

        Transform actualPlatform = AllPlatforms[platformIndex].transform;
        Vector3 newPosition = actualPlatform.position;
        // Reads the previous platform's position and BoundZ, so platforms must be placed in
        // ascending index order.
        newPosition.z = AllPlatforms[platformIndex - 1].transform.position.z + (AllPlatforms[platformIndex].BoundZ / 2) + AllPlatforms[platformIndex - 1].BoundZ / 2;
        actualPlatform.position = newPosition;
        //Rest of Position

        int quadrantValue = AllPlatforms[platformIndex].QuadrantValue;
        PushPlatformInTheSky(platformIndex, quadrantValue, true);
    }

    void PushPlatformInTheSky(int platformIndex, int quadrantValue, bool firstSpawn)
    {
        Transform Platform = AllPlatforms[platformIndex].transform;
        float amount = 0f;

        if (firstSpawn)
        {
            // Farther platforms start farther out and take longer to slide in: platform 5 starts
            // 30 units away, platform 10 starts 60.
            amount = 3 * (platformIndex * 2);
        }
        else
        {
            amount = 30f;
        }
        


        // The integer Random.Range excludes its upper bound, so with probability 15 there are 16
        // outcomes and a special point appears on about one platform in 16.
        int rand = Random.Range(0, specialPointProbability + 1);

        if (rand == 0)
        {
            // Spawned before the push below; as a child of the platform it moves along with it.
            SpawnSpecialPoint(Platform, quadrantValue);
        }

        // Directions go from down for quadrant 0 through right, up and left; diagonals move amount
        // / 1.5 on each axis, e.g. 20 and 20 for 30.
        if (quadrantValue == 0)
        {
            Platform.position += Vector3.down * amount;
        }

        //diagonal
        if (quadrantValue == 1)
        {
            Platform.position += Vector3.down * amount / 1.5f + Vector3.right * amount / 1.5f;
        }

        if (quadrantValue == 2)
        {
            Platform.position += Vector3.right * amount;
        }

        //diagonal
        if (quadrantValue == 3)
        {
            Platform.position += Vector3.right * amount / 1.5f + Vector3.up * amount / 1.5f;
        }

        if (quadrantValue == 4)
        {
            Platform.position += Vector3.up * amount;
        }

        //diagonal
        if (quadrantValue == 5)
        {
            Platform.position += Vector3.up * amount / 1.5f + Vector3.left * amount / 1.5f;
        }

        if (quadrantValue == 6)
        {
            Platform.position += Vector3.left * amount;
        }

        //diagonal
        if (quadrantValue == 7)
        {
            Platform.position += Vector3.left * amount / 1.5f + Vector3.down * amount / 1.5f;
        }

    }


    void SpawnSpecialPoint(Transform platform, int quadrantValue)
    {
        //Spawna o ponto especial com rotação dependendo da quadrante da plataforma onde esta
        GameObject SpecPoint = (GameObject)Instantiate(Resources.Load("SpecialPoint"), platform.position, platform.rotation);
        Transform SPTransform = SpecPoint.transform;

        //adiciona ele como filho da plataforma
        SPTransform.parent = platform;
        
        // Quadrants 3 to 6 offset the point along -platform.up, the others along +platform.up,
        // using the platform's rotation at spawn time.
        if (quadrantValue > 2 && quadrantValue < 7)
        {
            SPTransform.position -= platform.up * 0.6f;
        }
        else
        {
            SPTransform.position += platform.up * 0.6f;
        }
    }

    public void RespawnAll(PlatformAI currentPlatform)
    {
        // If currentPlatform is not in the array the index stays 0 and the order comes out
        // unchanged.
        int actualPlatformIndex = 0;

        for (int i = 0; i < AllPlatforms.Length; i++)
        {
            if (AllPlatforms[i] == currentPlatform)
            {
                actualPlatformIndex = i; //find the platform object on the array
            }
        }

        PlatformAI[] newPlatformArray = new PlatformAI[AllPlatforms.Length]; //set the array to be a temporary

        newPlatformArray[0] = AllPlatforms[actualPlatformIndex]; //make the current platform as the first on the array.

        int count = 0;
        int actualStaticIndex = actualPlatformIndex - 1;

        // For five platforms with the current one at index 2 the new order is [2, 1, 0, 3, 4]:
        // earlier platforms in reverse, then later ones in order.
        if(actualStaticIndex >= 0)
        {
            for (int j = actualStaticIndex; j >= 0; j--)
            {
                count++;
                newPlatformArray[count] = AllPlatforms[j];
            }
        }

        actualStaticIndex = actualPlatformIndex;

        while(count < AllPlatforms.Length - 1)
        {
            actualStaticIndex++;

            if (actualStaticIndex >= AllPlatforms.Length)
            {
                actualStaticIndex = 0;
            }

            count++;
            newPlatformArray[count] = AllPlatforms[actualStaticIndex];
        }
        
        AllPlatforms = newPlatformArray;

        // Re-lays every platform from the new first one with fresh quadrants, sizes and offsets.
        StartPlatformSetup();

    }
}

/// <summary>
/// Eight-entry tables indexed by quadrant, filled by PlatformSpawner.InitializePlatforms and read
/// by each PlatformAI every frame.
/// </summary>
public static class QuadrantValues
{
    public static Vector3[] QuadrantPositions;
    public static Vector3[] QuadrantRotations;

    public static void InitializeQuadrantValues()
    {
        QuadrantPositions = new Vector3[8];
        QuadrantRotations = new Vector3[8];
    }
}
