/*
 * Builds the shop as a grid of platforms, one per ball texture in ShopManager, and scrolls the
 * shop camera by vertical drag. Start clones firstPlatform into two columns, records the camera's
 * start and end points, and then disables itself until another component re-enables it. While
 * enabled, Update turns drags into a 0 to 1 lerper with release momentum and sends short still
 * presses to Buy.RaycastToBuy. AssignBallTextures gives each ShopItem its texture and price and
 * restores bought and selected state from ScoreHandler.
 */
using UnityEngine;

public class GameShop : MonoBehaviour
{

    public GameObject firstPlatform;
    public Buy buyScript;
    public ShopManager shopManager;
    public ScoreHandler scoreHandler;
    int numberOfPlatforms;
    
    public Transform cameraView;
    float camStartY;
    float camStartZ;
    float camEndY;
    float camEndZ;

    public float lerper;
    Vector2 currentPosition;
    Vector2 deltaPosition;
    Vector2 lastPosition;

    Vector2 Scroll_currentPosition;
    Vector2 Scroll_deltaPosition;
    Vector2 Scroll_lastPosition;

    int columns = 2;
    float offsetx = 2.5f;
    float varz = 0.5f;
    float camOffsetY = 0.8f;
    float camOffsetZ = -4.8f;
    float swipeSpeed = 0.05f;
    float lerpPower;
    float vary = 1.55f;

    float HoldTimer;
    float maxHoldTime = 0.12f;
    float holdYvariation;

    ShopItem[] shopItems;

    private void Start()
    {
        camStartY = cameraView.transform.position.y;
        camStartZ = cameraView.transform.position.z;
        numberOfPlatforms = shopManager.ballTextures.Length;
        
        shopItems = new ShopItem[numberOfPlatforms];
        
        GeneratePlatforms();
        enabled = false;
    }

    private void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // Starting all trackers at the press point keeps the first held frame's delta at zero
            // instead of a jump from the last touch.
            Scroll_deltaPosition = Input.mousePosition;
            Scroll_lastPosition = Input.mousePosition;
            Scroll_currentPosition = Input.mousePosition;
            HoldTimer = 0;
        }

        if (Input.GetMouseButton(0))
        {
            ScrollDelta();
            // Reset every held frame, so SwipeDelta on release measures only the final frame's
            // movement, which becomes the fling.
            deltaPosition = Input.mousePosition;
            lastPosition = Input.mousePosition;
            currentPosition = Input.mousePosition;
            lerper += ((Scroll_deltaPosition.y / (numberOfPlatforms/2) * swipeSpeed * Time.deltaTime) * 25f);
            lerpPower = Mathf.MoveTowards(lerpPower, 0, ((swipeSpeed * Time.deltaTime) / (numberOfPlatforms / 2) * 10f));
            HoldTimer += Time.deltaTime;
        }

        if (Input.GetMouseButtonUp(0))
        {
            SwipeDelta();
            
            // A tap is a press under 0.12 s whose release-frame vertical delta equals the last
            // held-frame delta, as when the pointer stays still and both are zero.
            if(HoldTimer < maxHoldTime && deltaPosition.y == Scroll_deltaPosition.y)
            {
                Buy(Input.mousePosition);
            }

            // Negated here because lerpPower is subtracted from lerper below, so momentum
            // continues in the drag direction.
            lerpPower -= (deltaPosition.y / (numberOfPlatforms/2) * Time.deltaTime * swipeSpeed *40f);
            HoldTimer = 0;
        }

        lerpPower = Mathf.MoveTowards(lerpPower, 0, Time.deltaTime * swipeSpeed / (numberOfPlatforms / 2) * 3f);

        // Uses the integer half of the platform count: with 10 or 11 platforms the cap is 0.05 / 5
        // * 5 = 0.05 of the full scroll per frame.
        float maxScroll = (swipeSpeed / (numberOfPlatforms / 2)) * 5f;

        lerpPower = Mathf.Clamp(lerpPower, -maxScroll, maxScroll);

        lerper -= lerpPower;

        //Clamps
        
        lerper = Mathf.Clamp(lerper, 0f, 1f);
        // lerper 0 puts the camera at its start position and 1 at the end point found in
        // GeneratePlatforms; only y and z change.
        Vector3 newPos = cameraView.transform.position;
        newPos.y = Mathf.Lerp(camStartY, camEndY, lerper);
        newPos.z = Mathf.Lerp(camStartZ, camEndZ, lerper);
        cameraView.transform.position = newPos;
    }

    void SwipeDelta()
    {
        currentPosition = Input.mousePosition;
        deltaPosition = currentPosition - lastPosition;
        lastPosition = currentPosition;
    }

    void ScrollDelta()
    {
        Scroll_currentPosition = Input.mousePosition;
        Scroll_deltaPosition = Scroll_currentPosition - Scroll_lastPosition;
        Scroll_lastPosition = Scroll_currentPosition;
    }

    void Buy(Vector2 buyCoordinates)
    {
        buyScript.RaycastToBuy(buyCoordinates);
    }

    public void GeneratePlatforms()
    {
        int x = 1;
        int row = 0;

        shopItems[0] = firstPlatform.GetComponentInChildren<ShopItem>();
        
        for (int i = 0; i < numberOfPlatforms - 1; i++)
        {
            GameObject platformGO = (GameObject)Instantiate(firstPlatform, firstPlatform.transform.position, firstPlatform.transform.rotation);
            shopItems[i + 1] = platformGO.GetComponentInChildren<ShopItem>();
            platformGO.transform.parent = transform;
            Vector3 newPos = platformGO.transform.position;
            // Clones land at (+2.5, 0, 0), (0, -1.55, -0.5), (+2.5, -1.55, -0.5) and so on
            // relative to firstPlatform, which fills column 0 of row 0.
            newPos.x = newPos.x + (offsetx * x);
            newPos.y = newPos.y - (row * vary);
            newPos.z = newPos.z - (row * varz);
            platformGO.transform.position = newPos;
            x++;


            if (x == columns)
            {
                x = 0;
                row++;
            }
            
            // The camera end point follows the fifth platform from the end; with fewer than 6
            // platforms no index matches and it stays at 0.
            if(i == numberOfPlatforms - 6)
            {
                camEndY = newPos.y + camOffsetY;
                camEndZ = newPos.z + camOffsetZ;
            }

        }

        AssignBallTextures();
    }

    void AssignBallTextures()
    {
        // Balls_Unlocked ends with a comma, so Split yields a trailing empty entry the parse loop
        // skips; its slot stays 0, e.g. "0,3," gives [0, 3, 0].
        string[] temporarySeparatedlist = scoreHandler.Balls_Unlocked.Split(',');
        int[] temporaryIntList = new int[temporarySeparatedlist.Length];

        for (int i = 0; i < temporarySeparatedlist.Length-1; i++)
        {
            temporaryIntList[i] = int.Parse(temporarySeparatedlist[i]);
        }

        for (int i = 0; i < shopItems.Length; i++)
        {
            shopItems[i].SetTexture(shopManager.ballTextures[i], i, shopManager.ballPrice[i]);
        }

        foreach (int id in temporaryIntList)
        {
            shopItems[id].AlreadyBought_Function();
        }

        shopItems[scoreHandler.CurrentUsingBallID].ActivateShopItem();
    }

}
