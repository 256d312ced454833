/*
 * A Unity debug screen for firing HTTP requests and the session handshake by hand through
 * NetManager. Update runs one phase handler per frame, while OnGUI draws editable fields for the
 * URL, API path, JSON body, timeout, a toggle and a key, plus POST, GET and SESSION buttons. The
 * buttons only change the phase while it is phase_mainloop, so at most one request or handshake is
 * in progress at a time. POST and GET queue one task and then poll it every frame in phase_waitreq
 * until it ends, append the answer or error text to the on-screen log, free the slot and return to
 * the main loop.
 */
using UnityEngine;
using beans;
using Ionic.Zip;

public class TestMain : MonoBehaviour
{
   /// <summary>
   /// The order of these values must match strPhaseTbl, because OnGUI indexes that table with
   /// (int)phase.
   /// </summary>
   private enum enumPhase { phase_start, phase_mainloop, phase_post, phase_get, phase_waitreq, phase_session, phase_max }

   private enumPhase phase;
   /// <summary>
   /// Step counter inside the current phase: phaseSession uses 0 and 1, and phaseMainLoop raises it
   /// once per frame.
   /// </summary>
   private int phaseStep;
   /// <summary>
   /// Cached in Update so that OnGUI, which Unity calls separately, can show the last frame time.
   /// </summary>
   private float deltaTime;
   /// <summary>
   /// Fetched once in Start; the first read of NetManager.Instance creates the manager's GameObject
   /// and prepares its task queue.
   /// </summary>
   private NetManager netm;
   
   private string strURL = "https://dev.app.example";
   private string strAPI = "test";
   private string strJSON = "{\"id\":999}";
   private float timeout = 5.0f;
   /// <summary>
   /// Passed as the enc argument of each queued POST or GET; NetManager also copies it into dec for
   /// both.
   /// </summary>
   private bool flagNinja = true;
   private string strKEY = string.Empty;

   /// <summary>
   /// Labels by enumPhase index, e.g. phase_waitreq (4) shows "WaitReq".
   /// </summary>
   private string[] strPhaseTbl = new string[] {"Start", "MainLoop", "Post", "Get", "WaitReq", "Session", "max" };

   /// <summary>
   /// Cleared whenever a request is queued; POST first writes a summary of the request, then the
   /// answer or error text is appended when the task ends.
   /// </summary>
   private string strLog = string.Empty;

   //デバッグ用ハンドラ
   int netTaskHandle = -1;


   void Start()
   {
      phase = enumPhase.phase_start;
      phaseStep = 0;
      netm = NetManager.Instance;
   }

   /// <summary>
   /// phase_max has no case, so in that phase a frame does nothing.
   /// </summary>
   void Update()
   {
      deltaTime = Time.deltaTime;

      switch (phase)
      {
         case enumPhase.phase_start:
            phaseStart();
            break;
         case enumPhase.phase_mainloop:
            phaseMainLoop();
            break;
         case enumPhase.phase_post:
            phasePost();
            break;
         case enumPhase.phase_get:
            phaseGet();
            break;
         case enumPhase.phase_waitreq:
            phaseWaitReq();
            break;
         case enumPhase.phase_session:
            phaseSession();
            break;
      }
   }

   /// <summary>
   /// Runs for a single frame and then hands over to the idle main loop.
   /// </summary>
   void phaseStart()
   {
      phase = enumPhase.phase_mainloop;
      phaseStep = 0;
   }

   /// <summary>
   /// Idle state that waits for a button press in OnGUI; phaseStep here only counts frames since
   /// entering the loop.
   /// </summary>
   void phaseMainLoop()
   {
      phaseStep++;
   }

   void phasePost()
   {
      strLog = string.Empty;
      // The handle is the queue slot index, or -1 when the next slot is still occupied.
      netTaskHandle = netm.SetNetworkTask_POST( strURL, strAPI, strJSON, timeout, 5,flagNinja);
      // The next frame starts polling the queued task.
      phase = enumPhase.phase_waitreq;
      strLog += "post\n" + strURL + "\n" + strAPI + "\n" + strJSON + "\n";
   }

   void phaseGet()
   {
      strLog = string.Empty;
      netTaskHandle = netm.SetNetworkTask_GET(strURL, strAPI, timeout, 5, flagNinja);
      phase = enumPhase.phase_waitreq;
   }

   void phaseWaitReq()
   {
      string getAns = string.Empty;

      // ready and run leave the phase unchanged, so polling repeats on every frame until the task
      // reaches success or error.
      NetManager.enumNetTaskState st = netm.GetNetworkTaskState(netTaskHandle);
      if (st == NetManager.enumNetTaskState.success)
      {
         getAns = netm.GetNetworkTaskAns(netTaskHandle);
         // Resetting returns the slot to non; without it the ring queue would refuse to reuse the
         // slot after 100 requests.
         netm.ResetNetworkTask(netTaskHandle);
         netTaskHandle = -1;
         strLog += getAns;
         phase = enumPhase.phase_mainloop;
         phaseStep = 0;
      }
      else if (st == NetManager.enumNetTaskState.error)
      {
         // On failure the manager's accumulated error text is logged instead of a response body.
         getAns = netm.GetNetworkTaskError(netTaskHandle);
         netm.ResetNetworkTask(netTaskHandle);
         netTaskHandle = -1;
         strLog += getAns;
         phase = enumPhase.phase_mainloop;
         phaseStep = 0;
      }
   }

   /// <summary>
   /// Step 0 starts the handshake coroutine, and step 1 polls its state on every frame until it
   /// ends.
   /// </summary>
   void phaseSession()
   {
      switch(phaseStep)
      {
         case 0:
            {
               // The false return when a session already ran or is running is ignored. A second
               // SESSION press then finds success or error in step 1 and goes straight back to the
               // main loop, because nothing here calls ResetSession.
               netm.StartSessionCreate();
               phaseStep++;
            }
            break;
         case 1:
            {
               NetManager.enumSessionState st = netm.GetSessionCreateState();
               if (st == NetManager.enumSessionState.success)
               {
                  phase = enumPhase.phase_mainloop;
                  phaseStep = 0;
               }
               else if (st == NetManager.enumSessionState.error)
               {
                  phase = enumPhase.phase_mainloop;
                  phaseStep = 0;
               }
            }
            break;
      }
   }

   void OnGUI()
   {
      GUIStyle gs;
      float posY = 0;
      float disY = 30;
      GUI.Label(new Rect(0, 0, 200, 100), "time:" + Time.time.ToString("F2"));
      GUI.Label(new Rect(0, 30, 200, 100), "deltaTime:" + deltaTime.ToString("F4"));

      // GUI.skin styles are shared objects, so these font sizes apply to every OnGUI drawing that
      // uses the same skin, not only this screen.
      gs = GUI.skin.box;
      gs.fontSize = 20;
      gs = GUI.skin.label;
      gs.fontSize = 20;
      gs = GUI.skin.button;
      gs.fontSize = 25;
      gs = GUI.skin.textField;
      gs.fontSize = 25;
      gs = GUI.skin.textArea;
      gs.fontSize = 25;
      gs = GUI.skin.toggle;
      gs.fontSize = 25;

      GUI.Box(new Rect(10, 70, 600, 500), "HTTP Test Box");
      // Inside the group, all Rect positions are relative to (10, 70).
      GUI.BeginGroup(new Rect(10, 70, 600, 500));

      posY += disY;
      string str;

      str = strPhaseTbl[(int)phase];
      GUI.Label(new Rect(10, posY, 300, 30), "Phase:" + str);

      posY += disY;
      GUI.Label(new Rect(10, posY, 100, 30), "URL:");
      str = GUI.TextField(new Rect(100, posY, 450, 40), strURL);
      // GUI.TextField returns the possibly edited text, and it is stored back so the edit persists
      // to the next OnGUI call.
      if (strURL != str) strURL = str;
      posY += disY / 2;

      posY += disY;
      GUI.Label(new Rect(10, posY, 100, 30), "API:");
      str = GUI.TextField(new Rect(100, posY, 450, 40), strAPI);
      if (strAPI != str) strAPI = str;
      posY += disY / 2;

      posY += disY;
      GUI.Label(new Rect(10, posY, 100, 30), "JSON:");
      str = GUI.TextArea(new Rect(100, posY, 450, 130), strJSON);
      if (strJSON != str) strJSON = str;
      posY += disY / 2;

      // The extra 4 × 30 leaves room for the 130-pixel-high JSON text area above.
      posY += disY * 4;
      // The field is rebuilt from timeout on every call, so only an edit that parses as a float
      // sticks. Typing "5x" fails TryParse, timeout stays 5, and the field shows "5" again on the
      // next call.
      string strTmp = string.Empty + timeout;
      GUI.Label(new Rect(10, posY, 100, 30), "timeout:");
      str = GUI.TextField(new Rect(100, posY, 450, 40), strTmp);
      float parsedTimeout;
      if (strTmp != str && float.TryParse(str, out parsedTimeout)) timeout = parsedTimeout;
      posY += disY / 2;

      posY += disY;
      posY += disY / 2;
      flagNinja = GUI.Toggle(new Rect(30, posY, 150, 30), flagNinja, "Ninja");
      posY += disY / 2;

      posY += disY;
      GUI.Label(new Rect(10, posY, 100, 30), "KEY:");
      str = GUI.TextField(new Rect(100, posY, 450, 40), strKEY);
      if (strKEY != str) strKEY = str;
      posY += disY / 2;

      posY += disY;
      posY += disY / 2;
      // Each button only acts in the main loop, so presses while a request or session is running
      // are ignored.
      if (GUI.Button(new Rect(10, posY, 120, 40), "POST"))
      {
         if (phase == enumPhase.phase_mainloop)
         {
            phase = enumPhase.phase_post;
            phaseStep = 0;
         }
      }
      if (GUI.Button(new Rect(410, posY, 120, 40), "GET"))
      {
         if (phase == enumPhase.phase_mainloop)
         {
            phase = enumPhase.phase_get;
            phaseStep = 0;
         }
      }
      if (GUI.Button(new Rect(210, posY, 120, 40), "SESSION"))
      {
         if (phase == enumPhase.phase_mainloop)
         {
            phase = enumPhase.phase_session;
            phaseStep = 0;
         }
      }
      posY += disY / 2;

      posY += disY;

      GUI.EndGroup();

      // Drawn after EndGroup, so it uses screen coordinates below the 500-pixel box.
      GUI.Label(new Rect(10, 580, 500,600), strLog);
   }
}
