/*
 * Runs a networked match in a Unity UNet scene. It takes its player list from the lobby singleton
 * and waits in GameLoop until every expected player is present. StartMove then gives control to
 * the local player and takes it away from the remote copies. The server changes shared state
 * through the CallRpc methods, which serialise their arguments and send them; each client then
 * runs the matching Rpc method, registered by id in the static constructor, on its own copy. Spawn
 * order, kills, health setup, respawns and the match countdown all travel this way, and the
 * results reach the UI as PureMVC notifications.
 */
using System.Collections;
using System.Collections.Generic;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PureMVC.Interfaces;

public class GameManager : NetworkBehaviour
{
    #region Action

    public delegate void VoidEvent();
    /// <summary>
    /// Raised once at the end of StartMove, after every tank has been split into local and remote
    /// control, so listeners can rely on that setup being done.
    /// </summary>
    public event VoidEvent tankLoadOk;
    #endregion
    /// <summary>
    /// Set in Awake, so whichever GameManager wakes last is the one that other code reaches through
    /// this field.
    /// </summary>
    public static GameManager s_Instance;                                            


    public GameObject m_TankPrefab;

    public List<Transform> m_SpawnPoint;

    /// <summary>
    /// Start replaces this with the lobby's own list object, so from then on AddTank and RemoveTank
    /// change the lobby's list as well.
    /// </summary>
    public  List<GunPlayerManager> m_Tanks = new List<GunPlayerManager>(); 

    /// <summary>
    /// Only GetGameWinner reads this: a tank whose win count equals it ends the game.
    /// </summary>
    public int m_NumRoundsToWin = 5;            

    public float m_StartDelay = 3f;             
    public float m_EndDelay = 3f;               

    private WaitForSeconds m_StartWait;         
    private WaitForSeconds m_EndWait;           

    /// <summary>
    /// Awake points this at the same list object as m_SpawnPoint, so the two names read the same
    /// transforms.
    /// </summary>
    private List<Transform> m_SpawnPointNow = new List<Transform>();   

    private GunPlayerManager m_RoundWinner;
    private GunPlayerManager m_GameWinner;

    /// <summary>
    /// As a SyncVar, the server's value of this flag is copied to the clients.
    /// </summary>
    [HideInInspector, SyncVarAttribute]
    public bool m_GameIsFinished = false;       

    /// <summary>
    /// Becomes true once RpcPlayerPoint has built the spawn order; GetTankTranform draws no new
    /// point while it is true.
    /// </summary>
    public bool isPointOk = false;

    private int ranPoint = 0;

    private bool isAll = false;

#region UI
    [Space]
    [Header("UI")]
    public CanvasGroup m_FadingScreen;          
    public CanvasGroup m_EndRoundScreen;        

    

    /// <summary>
    /// Incremented by RpcRoundStarting on each client; ClientRoundStartingFade fades the opening
    /// screen only while this is 1 and the end-round screen after that.
    /// </summary>
    private int m_RoundNumber;                  

#endregion



/// <summary>
/// Runs before Start, so s_Instance and the spawn list are ready before any other Start that may
/// reach this object.
/// </summary>
private void Awake()
    {
        Debug.Log("GameManager.Awake(): ");
        s_Instance = this;
        m_SpawnPointNow = m_SpawnPoint;
        Debug.Log("GameManager.Awake(): ");
    }

    private void Start()
    {
        Debug.Log("GameManager.Start(): ");
        // Map 0 shows scene root 0 and hides root 1, and map 1 does the reverse; any other value
        // leaves both roots as they are in the scene.
        switch (ScpLobbyManager.s_Singleton.GetMap())
        {
            case 0:
                m_SpawnScene[0].SetActive(true);
                m_SpawnScene[1].SetActive(false);
                break;
            case 1:
                m_SpawnScene[0].SetActive(false);
                m_SpawnScene[1].SetActive(true);
                break;
        }
        // Create the delays so they only have to be made once.
        m_StartWait = new WaitForSeconds(m_StartDelay);
        m_EndWait = new WaitForSeconds(m_EndDelay);
        // Assigned before GameLoop starts, because the loop's wait condition counts this list.
        m_Tanks = ScpLobbyManager.s_Singleton.m_Tanks;
        StartCoroutine(GameLoop());
    }


    /// <summary>
    /// Only wraps the tank and its lobby data in a GunPlayerManager and appends it; no spawn point
    /// is picked here, and the local flag may be overwritten later by StartMove.
    /// </summary>
    public void AddTank(GameObject tank, int playerNum, Color c, string name, int localID, bool isLocalPlayer)
    {
        Debug.Log("AddTank..." + name + "  m_SpawnPointNow.Count: " + m_SpawnPointNow.Count);

        GunPlayerManager playerManager = new GunPlayerManager();
        playerManager.m_Instance = tank;
        playerManager.m_PlayerNumber = playerNum;
        playerManager.m_PlayerColor = c;
        playerManager.m_PlayerName = name;
        playerManager.m_LocalPlayerID = localID;
        playerManager.m_IsLocalPlayer = isLocalPlayer;

        Debug.Log("Color: " + playerManager.m_PlayerColor);
        m_Tanks.Add(playerManager);
    }

    /// <summary>
    /// Two scene roots, one per map; Start activates the one that matches the lobby's map index.
    /// </summary>
    public GameObject[] m_SpawnScene = new GameObject[2];

    /// <summary>
    /// Picks a random start index in [0, Count) and broadcasts it so that every client rotates the
    /// spawn list the same way. CallRpcPlayerPoint sends only on the server, so on a client this
    /// logs an error and does nothing.
    /// </summary>
    public void GetTankTranform()
    {
        Debug.Log("GetTankTranform: " + m_Tanks.Count);
        if (!isPointOk)
        {
            int ran = 0;
            ran = Random.Range(0, m_SpawnPointNow.Count);
            CallRpcPlayerPoint(ran);
        }
    }

    /// <summary>
    /// Builds m_SpawnPointNowAll by rotating the spawn list to start at the index received. With 4
    /// points and point 2 the order is 2, 3, 0, 1: indices that would pass the end wrap back by
    /// subtracting Count. The positions are appended to whatever the list already holds.
    /// </summary>
    [ClientRpc]public void RpcPlayerPoint(int point)
    {
        Debug.Log("RpcPlayerPoint");
        ranPoint = point;
        for (int i = 0; i < m_SpawnPoint.Count; i++)
        {
            if (ranPoint + i >= m_SpawnPoint.Count)
            {
                Vector3 point1 = m_SpawnPointNow[ranPoint + i - m_SpawnPoint.Count].position;
                m_SpawnPointNowAll.Add(point1);
            }
            else
            {
                Vector3 point1 = m_SpawnPointNow[ranPoint + i].position;
                m_SpawnPointNowAll.Add(point1);
            }
        }
        isPointOk = true;
    }

    /// <summary>
    /// Despite its name this is not a ClientRpc. Once a spawn order exists it broadcasts the ready
    /// flag; otherwise it asks for a random start index first.
    /// </summary>
    public void RpcPointOk()
    {
        Debug.Log("RpcPlayerPointTwo");
     
            if (isPointOk)
            {
                CallRpcPlayerPointTwo(isPointOk);
            }
            else
            {
                GetTankTranform();
            }
        }

    /// <summary>
    /// Copies the server's ready flag so that each client agrees the spawn order is fixed.
    /// </summary>
    [ClientRpc]
    public void RpcPlayerPointTwo(bool isOk)
    {
        Debug.Log("RpcPlayerPointTwo");

            isPointOk = isOk;

    }
    
    /// <summary>
    /// Matches on the first entry whose instance is this GameObject; an unknown object changes
    /// nothing. The entry is removed before the RPCs are sent, so on the server the count that goes
    /// into the leave notification already leaves this player out.
    /// </summary>
    public void RemoveTank(GameObject tank)
    {
        GunPlayerManager tankRemove = null;
        foreach(GunPlayerManager t in m_Tanks)
        {
            if(t.m_Instance == tank)
            {
                tankRemove = t;
                break;
            }
        }
        if(tankRemove != null)
        {
            m_Tanks.Remove(tankRemove);
            if (isServer)
            {
                CallRpcSetName();
                // The name comes from the removed tank's controller, so its GameObject must still
                // exist when this is called.
                CallRpcRemovePlayerTip(tankRemove.m_Instance.GetComponent<PlayerNetworkController>().myName);
            }
        }
    }
   /// <summary>
   /// On each client, tells the UI how many players remain and shows a localized leave message for
   /// 1.8 seconds.
   /// </summary>
   [ClientRpc]
    public void RpcRemovePlayerTip(string name)
    {
        Facadex.Instance.SendNotification("GUNLINEPEOPLE", m_Tanks.Count);
        UIManager.Instance.AddFlyMsg(name + GameMgr.Instance.GetLanguage("NetGameLeaveRoomTipStr"),1.8f);
    }

    /// <summary>
    /// Called once by GameLoop after every player is present. The local tank is handed this manager
    /// and sends CmdPointOk to the server. Remote copies lose their audio listener and both camera
    /// controllers, so that only one camera on this device listens and moves.
    /// </summary>
    public void StartMove()
    {
        Debug.Log("StartMove m_Tanks.Count： " + m_Tanks.Count);
        for (int i = 0; i < m_Tanks.Count; i++)
        {
                if (m_Tanks[i].m_Instance.GetComponent<GunBattlePlayerSetup>().isLocalPlayer == true)
                {

                // 如果是本地对象，则可以进行操作
                m_Tanks[i].m_IsLocalPlayer = true;
                    m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().SetGameManager(s_Instance);

                m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().CallCmdPointOk();
            }
                else
                {
                    // 如果不是本地对象，则不应有控制权
                    Destroy(m_Tanks[i].m_Instance.transform.Find("LookObject/MainCamera").GetComponent<AudioListener>());  //他人设备摄像机listenner组件
                    m_Tanks[i].m_Instance.GetComponent<GyroPlayerNewController>().enabled = false;                        //陀螺仪摄像机

                    m_Tanks[i].m_Instance.GetComponent<FpsController>().enabled = false;                              //他人设备摄像机

                    m_Tanks[i].m_IsLocalPlayer = false;
                }
        }
        if (tankLoadOk != null)
        {
            tankLoadOk();
        }
        // Only the server can broadcast, so the name refresh is requested from there once setup is
        // done.
        if (base.isServer)
            CallRpcSetName();
    }
    // Waits until all players have joined, then sets up the players.
    private IEnumerator GameLoop()
    {
        Debug.Log("GameLoop m_Tanks");
        // Polls once per frame; the count grows through AddTank calls and must reach the lobby's
        // expected player count.
        while (m_Tanks.Count < ScpLobbyManager.s_Singleton._playerNumber)
        {
            yield return null;
        }
        Debug.Log("GameLoop isPointOk");
        StartMove();
    }

    /// <summary>
    /// Broadcasts the round start and then holds the caller for m_StartDelay, using the wait object
    /// cached in Start.
    /// </summary>
    private IEnumerator RoundStarting()
    {
        Debug.Log("RoundStarting");
        // Call an RPC to show the start message
        CallRpcRoundStarting();

        // Wait for the specified length of time until yielding control back to the game loop.
       yield return m_StartWait;
    }

    [ClientRpc]
    private void RpcRoundStarting()
    {
          Debug.Log("RpcRoundStarting");

        // Make sure the tank do not move and reset to their starting state.
        ResetAllTanks();
        DisableTankControl();

        // As soon as the round begins, the level begins.
        m_RoundNumber++;
    }

    /// <summary>
    /// Fades over m_StartDelay minus 0.5 s, which is 2.5 s with the default 3. Alpha falls from 1
    /// toward 0, and tanks are reset on every frame of the first half, while elapsedTime is under
    /// 1.25 s.
    /// </summary>
    private IEnumerator ClientRoundStartingFade()
    {
        float elapsedTime = 0f;
        float wait = m_StartDelay - 0.5f;
        yield return null;  // Work around to kicking off this IEnumerator right away when called from within a ClientRpc
        while (elapsedTime < wait)
        {
            
            if (m_RoundNumber == 1)
            {
                // Set the alpha amount based on how much time has passed
                m_FadingScreen.alpha = 1f - elapsedTime / wait;
            }
            else
            {
                m_EndRoundScreen.alpha = 1f - elapsedTime / wait;
            }
            // Increase the amount of elapsed time by the amount of time since the last frame.
            elapsedTime += Time.deltaTime;

            if(elapsedTime / wait < 0.5f)
            {
                ResetAllTanks();
            }

            yield return null;
        }
        
    }

    /// <summary>
    /// Broadcasts that control is enabled, then checks every frame until OneTankLeft reports at
    /// most one active tank.
    /// </summary>
    private IEnumerator RoundPlaying()
    {
        // Tell the tanks that they are allowed to move.
        CallRpcRoundPlaying();

        // While there is not one tank left...
        while (!OneTankLeft())
        {
            // ... return on the next frame.
            yield return null;
        }
    }

    [ClientRpc]
    private void RpcRoundPlaying()
    {
        // Make all the tanks' controls active so the tank can move and shoot.
        EnableTankControl();
    }

    /// <summary>
    /// Has each client tell its lobby singleton that the game is running.
    /// </summary>
    [ClientRpc]
    public void RpcIsGame()
    {
        ScpLobbyManager.s_Singleton.IsGame();
    }

    /// <summary>
    /// The winner's score goes up before GetGameWinner runs, so a tank that reaches
    /// m_NumRoundsToWin in this round is found now. The message is built and sent before controls
    /// are disabled, and the caller then waits for m_EndDelay.
    /// </summary>
    private IEnumerator RoundEnding()
    {
        // Clear the winner from the previous round.
        m_RoundWinner = null;

        // See if there is a winner now the round is over.
        m_RoundWinner = GetRoundWinner();

        // If there is a winner, increment their score.
        if (m_RoundWinner != null)
            m_RoundWinner.m_Wins++;

        // Now the winner's score has been incremented, see if someone has one the game.
        m_GameWinner = GetGameWinner();

        // Get a message based on the scores and whether or not there is a game winner and display it.
        CallRpcUpdateMessage(EndMessage(0));

   
        CallRpcRoundEnding();

        // Wait for the specified length of time until yielding control back to the game loop.
        yield return m_EndWait;
    }

    [ClientRpc]
    private void RpcRoundEnding()
    {
        // Tell the tanks to stop reacting to their controls as the round is over
        DisableTankControl();
    }

    [ClientRpc]
    private void RpcUpdateMessage(string msg)
    {
    }


    /// <summary>
    /// The reverse of the start fade: the end-round screen alpha rises from 0 toward 1 over
    /// m_EndDelay seconds.
    /// </summary>
    private IEnumerator ClientRoundEndingFade()
    {
        float elapsedTime = 0f;
        float wait = m_EndDelay;
        while (elapsedTime < wait)
        {
            // Set the alpha amount based on how much time has passed
            m_EndRoundScreen.alpha = elapsedTime / wait;
            // Increase the amount of elapsed time by the amount of time since the last frame.
            elapsedTime += Time.deltaTime;

            yield return null;
        }
        
    }


    // Returns true when at most one tank is still active.
    private bool OneTankLeft()
    {
        // A tank counts as alive while its renderer root is active. With three tanks and one
        // active this returns true, and it also returns true when none are active.
        int numTanksLeft = 0;

        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_TankRenderers.activeSelf)
                numTanksLeft++;
        }

        return numTanksLeft <= 1;
    }

    /// <summary>
    /// Returns the first tank whose renderers are still active, or null when none are. A null
    /// winner makes EndMessage report a draw.
    /// </summary>
    private GunPlayerManager GetRoundWinner()
    {
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_TankRenderers.activeSelf)
                return m_Tanks[i];
        }

        return null;
    }


    /// <summary>
    /// Tracks the highest win count seen so far and returns at once when a tank has exactly
    /// m_NumRoundsToWin wins, before any leader flags are set. With wins 2, 3, 1 and a target of 5,
    /// nothing is returned, highestWins is 3 and only the second tank is marked as leader. When
    /// every count is 0 the leader loop does not run at all.
    /// </summary>
    private GunPlayerManager GetGameWinner()
    {
        int highestWins = 0;
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_Wins > highestWins)
            {
                highestWins = m_Tanks[i].m_Wins;
            }

            if (m_Tanks[i].m_Wins == m_NumRoundsToWin)
                return m_Tanks[i];
        }

        for (int i = 0; i < m_Tanks.Count && highestWins > 0; i++)
        {
            m_Tanks[i].SetLeader(highestWins == m_Tanks[i].m_Wins);
        }

        return null;
    }


    /// <summary>
    /// Builds rich text: a game win outranks a round win, and neither gives "DRAW!". One colored
    /// score line follows per tank. The countdown footer is added only when there is a game winner,
    /// and it shows waitTime as passed in, which RoundEnding gives as 0.
    /// </summary>
    private string EndMessage(int waitTime)
    {
        // By default when a round ends there are no winners so the default end message is a draw.
        string message = "DRAW!";

        // If there is a winner then change the message to reflect that.
        if (m_GameWinner != null)
            message = "<color=#" + ColorUtility.ToHtmlStringRGB(m_GameWinner.m_PlayerColor) + ">" + m_GameWinner.m_PlayerName + "</color>" + " WINS THE GAME!";
        else if (m_RoundWinner != null)
            message = "<color=#" + ColorUtility.ToHtmlStringRGB(m_RoundWinner.m_PlayerColor) + ">" + m_RoundWinner.m_PlayerName + "</color>" + " WINS THE ROUND!";

        message += "\n\n";

        // Go through all the tanks and add each of their scores to the message.
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            message += "<color=#" + ColorUtility.ToHtmlStringRGB(m_Tanks[i].m_PlayerColor) + ">" + m_Tanks[i].m_PlayerName + "</color>" + ": " + m_Tanks[i].m_Wins + " WINS "  + (m_Tanks[i].IsReady() ? "<size=15>READY</size>" : string.Empty) + " \n";
        }

        if (m_GameWinner != null)
            message += "\n\n<size=20 > Return to lobby in " + waitTime + "\nPress Fire to get ready</size>";

        return message;
    }

    private void ResetAllTanks()
    {
        for (int i = 0; i < m_Tanks.Count; i++)
        {

        }
    }

    private void EnableTankControl()
    {

    }

    private void DisableTankControl()
    {

    }
    /// <summary>
    /// Unlike GetLocalPlayerNow, the first pass also gives every tank's controller this manager.
    /// The second pass returns the first tank marked local, or null.
    /// </summary>
    public GameObject GetLocalPlayer()
    {
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().SetGameManager(s_Instance);
            if (m_Tanks[i].m_IsLocalPlayer == true)
            {
                Debug.Log("GetLocalPlayer");
            }
        }
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_IsLocalPlayer == true)
            {
                Debug.Log("GetLocalPlayer");
              return   m_Tanks[i].m_Instance;
            }
        }
        Debug.Log("GetLocalPlayer null");
        return null;
    }

    /// <summary>
    /// Has no side effects: returns the first tank flagged local, or null before StartMove or
    /// AddTank has set any flag.
    /// </summary>
    public GameObject GetLocalPlayerNow()
    {
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_IsLocalPlayer == true)
            {
                return m_Tanks[i].m_Instance;
            }
        }
        return null;
    }


    /// <summary>
    /// 是靶子机血量
    /// </summary>
    public void SetPlayerBlood(float blood)
    {
        GameObject obj = null;
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_IsLocalPlayer == true)
            {
                obj = m_Tanks[i].m_Instance;

                obj.GetComponent<GunBattleNetworkPlayerBlood>().GetBloodObj().GetComponent<MeshRenderer>().enabled = false;
                for(int j =0;j<m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().hitObject.Count;j++)
                {
                    m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().hitObject[j].tag = "Boss";
                }
                
            }
            else
            {
                for (int j = 0; j < m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().hitObject.Count; j++)
                {
                    m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().hitObject[j].tag = "Enemy";
                }
                m_Tanks[i].m_Instance.tag = "Enemy";
            }
            m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().NetworkcurrentBlood = blood;
            m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().SetHasBlood(blood);
        }
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            m_Tanks[i].m_Instance.GetComponent<GunBattleNetworkPlayerBlood>().SetOriginBlood(blood, obj.transform);
        }
    }
    /// <summary>
    /// 给服务器发送我击中了别人的消息
    /// </summary>
    public void ShootPlayerBlood(GameObject objMy, GameObject obj,float damage)
    {
        Debug.Log("CmdShootPlayerBlood isServer: " + base.isServer + " isLocalPlayer: " + base.isLocalPlayer + " isClient: " + base.isClient + " localPlayerAuthority: " + base.localPlayerAuthority + " hasAuthority: " + base.hasAuthority);
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_Instance == obj)
            {
                Debug.Log("ShootPlayerBlood damage: " + damage+ "  obj.name "+obj.name);
                if (obj.GetComponent<PlayerNetworkController>().currentBlood - damage <= 0 && !obj.GetComponent<PlayerNetworkController>().GetIsDead())
                {
                    CallRpcPlayerDead(objMy,obj);
                }
                obj.GetComponent<PlayerNetworkController>().SetBlood(damage);
            }
        }
        
    }

    /// <summary>
    /// 玩家死亡、玩家杀死别人统计
    /// </summary>
    [ClientRpc]
    public void RpcPlayerDead(GameObject objMy, GameObject objEmeny)
    {
        objMy.GetComponent<PlayerNetworkController>().killNum++;
        if (objMy.GetComponent<PlayerNetworkController>().isLocalPlayer == true)
        {
            string msg = objMy.GetComponent<PlayerNetworkController>().myName + GameMgr.Instance.GetLanguage("NetMapWhoKillWhoStr") + objEmeny.GetComponent<PlayerNetworkController>().myName;
            Facadex.Instance.SendNotification("GUNSKILLPEOPLESTR", msg);
            Facadex.Instance.SendNotification("GUNSKILLPEOPLE", 1);
        }
        objEmeny.GetComponent<PlayerNetworkController>().beKillNum++;
        if (objEmeny.GetComponent<PlayerNetworkController>().isLocalPlayer == true)
        {
            objEmeny.GetComponent<GunBattlePlayerSetup>().CallCmdOnFire(false);
            objEmeny.GetComponent<GunBattlePlayerSetup>().isDead = true;
            Facadex.Instance.SendNotification("GUNSKILLPEOPLE", 0);
        }
    }

    /// <summary>
    /// Plays the shot only on remote copies, because the shooter's own client has already fired. It
    /// is skipped for a dead player or one with no active weapon.
    /// </summary>
    [ClientRpc]
    public void RpcPlayerShoot(GameObject objMy)
    {
        if (objMy.GetComponent<PlayerNetworkController>().isLocalPlayer == false)
        {
            if (!objMy.GetComponent<GunBattlePlayerSetup>().isDead)
            {
                if (objMy.GetComponent<PlayerNetworkController>().GetCurrentActiveWeapon() != null)
                {
                    objMy.GetComponent<PlayerNetworkController>().GetCurrentActiveWeapon().syncMachineGun();
                }
            }
        }
    }
 
    /// <summary>
    /// Each client refreshes the name only for its own local tank; null entries in the list are
    /// skipped.
    /// </summary>
    [ClientRpc]
    public void RpcGameOver()
    {
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i] != null)
            {
                if (m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().isLocalPlayer == true)
                {
                    m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().SetName();
                }
            }
        }
    }

    /// <summary>
    /// Same refresh as RpcGameOver, followed by a debug dump of every tank's name.
    /// </summary>
    [ClientRpc]
    public void RpcSetName()
    {
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i] != null)
            {
                if (m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().isLocalPlayer == true)
                {
                    m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().SetName();
                }
            }
        }
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i] != null)
            {
                Debug.Log("名字： " + m_Tanks[i].m_Instance.GetComponent<PlayerNetworkController>().myName);
            }
        }
    }


    /// <summary>
    /// 倒计时结束后玩家复活
    /// </summary>
    /// <param name="player"></param>
    [ClientRpc]
    public void RpcPlayerComeBackLife(GameObject player)
    {
        StartCoroutine(PlayerToLifeIenum(player));
    }


   /// <summary>
   /// Counts 2, 1, 0, waiting one second after each, so the player revives about 3 s later. Only
   /// that player's own client gets the countdown notifications. The respawn point is drawn at
   /// random from m_SpawnPoint, not from the rotated order.
   /// </summary>
   IEnumerator PlayerToLifeIenum(GameObject player)
    {

        for (int j = 2; j >= 0; j--)
        {
            if(GetLocalPlayerNow() == player)
            {
                Facadex.Instance.SendNotification("GUNBATTLEREFREPLAYERTIME", j);
            }
            
            yield return new WaitForSeconds(1);
        }
        for (int i = 0; i < m_Tanks.Count; i++)
        {
            if (m_Tanks[i].m_Instance == player)
            {
                int ran = Random.Range(0, m_SpawnPoint.Count);
                
                    player.GetComponent<PlayerNetworkController>().PlayerToLife(m_SpawnPoint[ran].position);
                
            }
        }
    }



    /// <summary>
    /// Only the server runs the countdown, because clients learn the time through RpcGameTime.
    /// </summary>
    public void SetGameTime(int time)
    {
        if (!base.isServer)
            return;
        isTime = true;
        m_GameTimeSecond = time;
        StartCoroutine(GameTimeIenu());
    }
    public int GetGameTime()
    {
        return m_GameTimeSecond;
    }
    bool isTime = false;
    /// <summary>
    /// Sends every value from the starting time down to 0 inclusive, one per second. With the
    /// default of 50 that makes 51 RPCs, and the final 0 is sent after about 50 s.
    /// </summary>
    IEnumerator GameTimeIenu()
    {
        for(int i =m_GameTimeSecond; i >= 0; i--)
        {
            m_GameTimeSecond = i;
            CallRpcGameTime(m_GameTimeSecond);
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Each client stores the time it receives. At 0, the server also broadcasts RpcGameOver, and
    /// every client posts "GAMEOVER"; any other value only asks the UI to refresh the time.
    /// </summary>
    [ClientRpc]
    public void RpcGameTime(int time)
    {
        m_GameTimeSecond = time;
        if (m_GameTimeSecond <= 0)
        {
            // 游戏结束 排行榜

            if (base.isServer)
            {
                CallRpcGameOver();
            }
            Facadex.Instance.SendNotification("GAMEOVER");

        }
        else
        {
            Facadex.Instance.SendNotification("GUNBATTLEREFRESHTIME");
        }
    }
    /// <summary>
    /// Holds the remaining seconds. It is written by SetGameTime and the countdown on the server
    /// and by RpcGameTime on the clients.
    /// </summary>
    int m_GameTimeSecond = 50;

    /// <summary>
    /// Rotated spawn positions filled by RpcPlayerPoint; every client holds the same order because
    /// each uses the same start index.
    /// </summary>
    private List<Vector3> m_SpawnPointNowAll = new List<Vector3>();

    // ---- what the engine's weaver generates for the ClientRpc methods above ----

    void UNetVersion() { }

    /// <summary>
    /// Each id keys one ClientRpc. The static constructor maps it to a reader delegate, and the
    /// matching CallRpc method writes it into the message, so both sides must use the same value.
    /// </summary>
    private static int kRpcRpcPlayerPoint = -145457947;
    private static int kRpcRpcPlayerPointTwo = -881861335;
    private static int kRpcRpcRemovePlayerTip = -2049741666;
    private static int kRpcRpcRoundStarting = -1014708192;
    private static int kRpcRpcRoundPlaying = 1501272066;
    private static int kRpcRpcIsGame = 584394390;
    private static int kRpcRpcRoundEnding = -880301305;
    private static int kRpcRpcUpdateMessage = 1590637268;
    private static int kRpcRpcPlayerDead = -1308520413;
    private static int kRpcRpcPlayerShoot = 1312049924;
    private static int kRpcRpcGameOver = 573877092;
    private static int kRpcRpcSetName = -1605817225;
    private static int kRpcRpcPlayerComeBackLife = -708754624;
    private static int kRpcRpcGameTime = -1501160169;

    /// <summary>
    /// Each delegate reads the arguments in the same order and format that its CallRpc method
    /// writes them. Ints go out as packed uints and are cast back, so negative values also return
    /// unchanged.
    /// </summary>
    static GameManager()
    {
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcPlayerPoint, (obj, reader) => ((GameManager)obj).RpcPlayerPoint((int)reader.ReadPackedUInt32()));
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcPlayerPointTwo, (obj, reader) => ((GameManager)obj).RpcPlayerPointTwo(reader.ReadBoolean()));
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcRemovePlayerTip, (obj, reader) => ((GameManager)obj).RpcRemovePlayerTip(reader.ReadString()));
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcRoundStarting, (obj, reader) => ((GameManager)obj).RpcRoundStarting());
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcRoundPlaying, (obj, reader) => ((GameManager)obj).RpcRoundPlaying());
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcIsGame, (obj, reader) => ((GameManager)obj).RpcIsGame());
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcRoundEnding, (obj, reader) => ((GameManager)obj).RpcRoundEnding());
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcUpdateMessage, (obj, reader) => ((GameManager)obj).RpcUpdateMessage(reader.ReadString()));
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcPlayerDead, (obj, reader) => ((GameManager)obj).RpcPlayerDead(reader.ReadGameObject(), reader.ReadGameObject()));
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcPlayerShoot, (obj, reader) => ((GameManager)obj).RpcPlayerShoot(reader.ReadGameObject()));
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcGameOver, (obj, reader) => ((GameManager)obj).RpcGameOver());
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcSetName, (obj, reader) => ((GameManager)obj).RpcSetName());
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcPlayerComeBackLife, (obj, reader) => ((GameManager)obj).RpcPlayerComeBackLife(reader.ReadGameObject()));
        RegisterRpcDelegate(typeof(GameManager), kRpcRpcGameTime, (obj, reader) => ((GameManager)obj).RpcGameTime((int)reader.ReadPackedUInt32()));
        NetworkCRC.RegisterBehaviour("GameManager", 0);
    }

    // The server sends size, MsgType.Rpc, id, netId and the arguments; every client (here the
    // host's own) runs the RPC on its copy of this object.
    NetworkWriter RpcWriter(string rpcName, int rpcHash)
    {
        if (!NetworkServer.active) { Debug.LogError("RPC Function " + rpcName + " called on client."); return null; }
        NetworkWriter writer = new NetworkWriter();
        writer.Write((short)0);
        writer.Write((short)2);
        writer.WritePackedUInt32((uint)rpcHash);
        writer.Write(GetComponent<NetworkIdentity>().netId);
        return writer;
    }

    /// <summary>
    /// The index is written after the header that RpcWriter builds, and channel 0 carries the
    /// message.
    /// </summary>
    public void CallRpcPlayerPoint(int point)
    {
        NetworkWriter w = RpcWriter("RpcPlayerPoint", kRpcRpcPlayerPoint);
        if (w == null) return;
        w.WritePackedUInt32((uint)point);
        SendRPCInternal(w, 0, "RpcPlayerPoint");
    }

    public void CallRpcPlayerPointTwo(bool isOk)
    {
        NetworkWriter w = RpcWriter("RpcPlayerPointTwo", kRpcRpcPlayerPointTwo);
        if (w == null) return;
        w.Write(isOk);
        SendRPCInternal(w, 0, "RpcPlayerPointTwo");
    }

    public void CallRpcRemovePlayerTip(string name)
    {
        NetworkWriter w = RpcWriter("RpcRemovePlayerTip", kRpcRpcRemovePlayerTip);
        if (w == null) return;
        w.Write(name);
        SendRPCInternal(w, 0, "RpcRemovePlayerTip");
    }

    public void CallRpcRoundStarting()
    {
        NetworkWriter w = RpcWriter("RpcRoundStarting", kRpcRpcRoundStarting);
        if (w == null) return;
        SendRPCInternal(w, 0, "RpcRoundStarting");
    }

    public void CallRpcRoundPlaying()
    {
        NetworkWriter w = RpcWriter("RpcRoundPlaying", kRpcRpcRoundPlaying);
        if (w == null) return;
        SendRPCInternal(w, 0, "RpcRoundPlaying");
    }

    public void CallRpcIsGame()
    {
        NetworkWriter w = RpcWriter("RpcIsGame", kRpcRpcIsGame);
        if (w == null) return;
        SendRPCInternal(w, 0, "RpcIsGame");
    }

    public void CallRpcRoundEnding()
    {
        NetworkWriter w = RpcWriter("RpcRoundEnding", kRpcRpcRoundEnding);
        if (w == null) return;
        SendRPCInternal(w, 0, "RpcRoundEnding");
    }

    public void CallRpcUpdateMessage(string msg)
    {
        NetworkWriter w = RpcWriter("RpcUpdateMessage", kRpcRpcUpdateMessage);
        if (w == null) return;
        w.Write(msg);
        SendRPCInternal(w, 0, "RpcUpdateMessage");
    }

    /// <summary>
    /// The killer is written before the victim, the same order in which the registered reader
    /// passes them to RpcPlayerDead.
    /// </summary>
    public void CallRpcPlayerDead(GameObject objMy, GameObject objEmeny)
    {
        NetworkWriter w = RpcWriter("RpcPlayerDead", kRpcRpcPlayerDead);
        if (w == null) return;
        w.Write(objMy);
        w.Write(objEmeny);
        SendRPCInternal(w, 0, "RpcPlayerDead");
    }

    public void CallRpcPlayerShoot(GameObject objMy)
    {
        NetworkWriter w = RpcWriter("RpcPlayerShoot", kRpcRpcPlayerShoot);
        if (w == null) return;
        w.Write(objMy);
        SendRPCInternal(w, 0, "RpcPlayerShoot");
    }

    public void CallRpcGameOver()
    {
        NetworkWriter w = RpcWriter("RpcGameOver", kRpcRpcGameOver);
        if (w == null) return;
        SendRPCInternal(w, 0, "RpcGameOver");
    }

    public void CallRpcSetName()
    {
        NetworkWriter w = RpcWriter("RpcSetName", kRpcRpcSetName);
        if (w == null) return;
        SendRPCInternal(w, 0, "RpcSetName");
    }

    public void CallRpcPlayerComeBackLife(GameObject player)
    {
        NetworkWriter w = RpcWriter("RpcPlayerComeBackLife", kRpcRpcPlayerComeBackLife);
        if (w == null) return;
        w.Write(player);
        SendRPCInternal(w, 0, "RpcPlayerComeBackLife");
    }

    /// <summary>
    /// Packed in the same way as the index in CallRpcPlayerPoint, and decoded back to an int by the
    /// registered reader.
    /// </summary>
    public void CallRpcGameTime(int time)
    {
        NetworkWriter w = RpcWriter("RpcGameTime", kRpcRpcGameTime);
        if (w == null) return;
        w.WritePackedUInt32((uint)time);
        SendRPCInternal(w, 0, "RpcGameTime");
    }
}
