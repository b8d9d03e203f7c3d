/*
 * Provides an in-game console for sending socket requests by hand. Start leaves only a connect
 * button and wires Send, which matches the typed event name against three request enums and raises
 * OnSocketConnectionScreenEvent with the parameter text parsed as JSON. Each request button is
 * cloned from a hidden template; clicking it fills in the event name and, where it can, a
 * parameter JSON built from the injected User, Device, FriendlyMatch and Quiz. OnSocketConnect
 * swaps the connect button for one button per account and match request plus disconnect,
 * OnSocketDisconnect undoes that, and Trace and clearLog manage a log list.
 */
using System;
using System.Collections.Generic;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class SocketConnectionScreen : MonoBehaviour, ISocketConnectionScreen
{
    #region Unity Inspector variables
    public GameObject m_InputPanel;
    public Button m_RequesButton;
    public GameObject m_EmitPanel;
    public GameObject m_MessagePanel;
    public GameObject m_OutputPanel;
    public GameObject m_logPanel;
    
    [SerializeField]
    private SocketIOComponent socketIOComponent;
    #endregion
    
    #region Logic Variable
    private Button bRequest;
    
    private InputField eventInput;
    
    private InputField parameterInput;
    
    private Button bSend;
    
    private GameObject outputPanel;
    
    private Dictionary<object, Button> requestBList;
    
    private JSONObject requestParam;
    #endregion
    
    #region Class Methods
    // Use this for initialization
    void Start()
    {
        // The template stays hidden; addRequestButton works from copies of it.
        m_RequesButton.gameObject.SetActive(false);
        initConnection();
        
        eventInput = m_EmitPanel.transform.Find("INP_Event").GetComponent<InputField>();
        // The event field is read-only, so names reach it only through the request buttons.
        eventInput.interactable = false;
        parameterInput = m_EmitPanel.transform.Find("INP_Parameter").GetComponent<InputField>();
        bSend = m_EmitPanel.GetComponentInChildren<Button>();
        bSend.onClick.AddListener(delegate ()
        {
            if (eventInput.text == string.Empty)
            {
                // An empty event name shows a message and raises nothing.
                showMessage("Request Empty");
            }
            else
            {
                // The message is hidden even when the name matches no enum, and in that case no
                // event is raised.
                m_MessagePanel.SetActive(false);
                // Data stays null when no parameter text is given; otherwise the text is parsed as
                // JSON.
                JSONObject d = null;
                if (parameterInput.text != string.Empty)
                {
                    d = new JSONObject(parameterInput.text);
                }
                // Parse request type
                if (Enum.IsDefined(typeof(HTSocketModel.HTSocketRequestType), eventInput.text))
                {
                    // Socket types are tried before account and match requests, so a name defined
                    // in more than one enum goes to the first that matches.
                    var _type = (HTSocketModel.HTSocketRequestType)Enum.Parse(typeof(HTSocketModel.HTSocketRequestType), eventInput.text);
                    OnSocketConnectionScreenEvent(this, new SocketConnectionScreenEventArgs(_type, d));
                }
                else if (Enum.IsDefined(typeof(NodeServer.AccountRequest), eventInput.text))
                {
                    var _type = (NodeServer.AccountRequest)Enum.Parse(typeof(NodeServer.AccountRequest), eventInput.text);
                    OnSocketConnectionScreenEvent(this, new SocketConnectionScreenEventArgs(_type, d));
                }
                else if (Enum.IsDefined(typeof(NodeServer.MatchRequest), eventInput.text))
                {
                    var _type = (NodeServer.MatchRequest)Enum.Parse(typeof(NodeServer.MatchRequest), eventInput.text);
                    OnSocketConnectionScreenEvent(this, new SocketConnectionScreenEventArgs(_type, d));
                }
            }
        });
        
        m_MessagePanel.SetActive(false);
        m_logPanel.SetActive(false);

        // The clear button is the first Button found under the output panel.
        Button bClear = m_OutputPanel.GetComponentInChildren<Button>();
        bClear.onClick.AddListener(delegate ()
                                   {
            clearLog();
        });
    }
    
    #endregion
    
    #region Private Class Methods
    
    private void addRequestButton(string _request)
    {
        // Builds one request button named _request and stores it in requestBList under that name;
        // its click only fills the inputs, and sending still needs the Send button.
        GameObject go = m_RequesButton.transform.Duplicate().gameObject;
        go.SetActive(true);
        Button b = go.GetComponentInChildren<Button>();
        b.GetComponentInChildren<Text>().text = _request;
        b.onClick.AddListener(delegate ()
                              {
            eventInput.text = _request;
            // The parameter field is cleared first, so a request with no prebuilt data or no
            // usable match leaves it empty.
            parameterInput.text = string.Empty;
            JSONObject d = null;
            
            if (Enum.IsDefined(typeof(NodeServer.AccountRequest), _request))
            {
                var _type = (NodeServer.AccountRequest)Enum.Parse(typeof(NodeServer.AccountRequest), _request);
                switch (_type)
                {
                    case NodeServer.AccountRequest.init_device:
                        // init_device sends the device ids, with the platform fixed to ANDROID.
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "duid", Device.DUID},
                            { "platform", "ANDROID" },
                            { "device_token", Device.DeviceToken }
                        }
                                           );
                        break;
                    case NodeServer.AccountRequest.init_user:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", "54"}
                        }
                                           );
                        break;
                    case NodeServer.AccountRequest.check_screenname:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", User.UUID},
                            { "screenname", "MobileOfEvil"},
                        }
                                           );
                        break;
                    case NodeServer.AccountRequest.register:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", User.UUID },
                            { "screenname", "MobileOfEvil" },
                            { "locale", "my" }
                        }
                                           );
                        break;
                        
                    // These two account requests have no prebuilt parameters.
                    case NodeServer.AccountRequest.link_account:
                        break;
                    case NodeServer.AccountRequest.restore_account:
                        break;
                    case NodeServer.AccountRequest.get_profile:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "user", User.UUID},
                            { "viewedby", User.UUID}
                        }
                                           );
                        break;
                    case NodeServer.AccountRequest.get_leaderboard:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", User.UUID},
                            { "timeframe",  HTUser.LeaderboardTimeFrame.ALL.ToString()},
                            { "category", HTUser.LeaderboardCategory.GOAL_SCORED.ToString()},
                        }
                                           );
                        break;
                    case NodeServer.AccountRequest.get_achievement:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", User.UUID},
                        }
                                           );
                        break;
                    case NodeServer.AccountRequest.update_photo:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", User.UUID},
							{ "new_photo", "https://photos.example/sample-photo.jpg"},
                        }
                                           );
                        break;
                    case NodeServer.AccountRequest.get_reward:
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", User.UUID},
                        }
                                           );
                        break;
                }
            }
            else if (Enum.IsDefined(typeof(NodeServer.MatchRequest), _request))
            {
                
                // The match comes from FriendlyMatch, or else from a random active match; the
                // pending match for accept_match is drawn at random on its own, and either can
                // stay null.
                HTMatch _match = FriendlyMatch;
                // pick a random active match if friendly match does not exist
                if (_match == null && User.ActiveMatches != null && User.ActiveMatches.Count > 0)
                {
                    Debug.Log("random active user");
                    // Integer Range excludes the maximum, so the index runs from 0 to Count minus
                    // 1.
                    _match = User.ActiveMatches[UnityEngine.Random.Range(0,User.ActiveMatches.Count)];
                }
                
                HTMatch _pendingMatch = null;
                if (User.PendingMatches != null && User.PendingMatches.Count > 0)
                {
                    _pendingMatch = User.PendingMatches[UnityEngine.Random.Range(0,User.PendingMatches.Count)];
                }
                
                var _type = (NodeServer.MatchRequest)Enum.Parse(typeof(NodeServer.MatchRequest), _request);
                switch (_type)
                {
                    case NodeServer.MatchRequest.list_match:
                        // list_match asks for the user's ACTIVE matches.
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            { "uuid", User.UUID },
                            { "type", HTMatch.GameType.ACTIVE.ToString() }
                        }
                                           );
                        break;
                    case NodeServer.MatchRequest.create_match:
                        // create_match and list_past_matches send a fixed opponent id.
                        d = new JSONObject(new Dictionary<string, string>()
                                           {
                            {"host",User.UUID},
                            {"guest","24"},
                            {"challenge","1"}
						}
						);
						break;
					case NodeServer.MatchRequest.create_match_random:
						d = new JSONObject(new Dictionary<string, string>()
						{
							{"host",User.UUID},
						}
						);
						break;
					case NodeServer.MatchRequest.nudge_opponent:
						// Cases that need a match build no data when none was found.
						if (_match != null)
						{
							d = new JSONObject(new Dictionary<string, string>()
			                {
								{"initiator",User.UUID},
								{"matchtype",_match.Type.ToString() },
								{"matchid", _match.ID},
								{"opponent",_match.Opponent.UUID}
							}
							);
						}
						break;
					case NodeServer.MatchRequest.accept_match:

						if (_pendingMatch != null)
						{
							d = new JSONObject(new Dictionary<string, string>()
							{
								{"uuid",User.UUID},
								{"matchid", _pendingMatch.ID },
							}
											   );
						}
						break;
					case NodeServer.MatchRequest.spin_event_wheel:
						if (_match != null)
						{
							d = new JSONObject(new Dictionary<string, string>()
							                   {
								{ "matchtype" , _match.Type.ToString()},
								{ "match_id", _match.ID},
								{ "round_id", _match.RoundID},
								{ "attacker", User.UUID}
							}
							                   );
						}
						break;
					case NodeServer.MatchRequest.select_question_category:
						if (_match != null)
						{
							d = new JSONObject(new Dictionary<string, string>()
							{
								{"uuid",User.UUID},
								{"matchid", _match.ID},
								{"matchtype",_match.Type.ToString()},
								{"category", "0"}
							}
											   );
						}
						break;
					case NodeServer.MatchRequest.answer_question:
						if (_match != null)
						{
							// This case also reads Quiz, so Quiz needs a value whenever a match
							// exists.
							d = new JSONObject(new Dictionary<string, string>()
							                   {
								{"uuid",User.UUID},
								{"action",_match.Action.ToString()},
								{"matchtype",_match.Type.ToString()},
								{"matchid", _match.ID},
								{"round_id", _match.RoundID},
								{"question",Quiz.QuestionID},
								{"questionnum", Quiz.QuestionNum.ToString()},
								{"answer", "1"},
								{"secondchance", Quiz.SecondChance.ToString()},
							});
						}
						break;
					case NodeServer.MatchRequest.open_game:
						if (_match != null)
						{
							d = new JSONObject(new Dictionary<string, string>()
							{
								{"uuid",User.UUID},
								{"matchid", _match.ID},
								{"matchtype",_match.Type.ToString()}
							}
							);
						}
						break;
					case NodeServer.MatchRequest.rematch_list:
						break;
					case NodeServer.MatchRequest.list_past_matches:
						d = new JSONObject(new Dictionary<string, string>()
						{
							{"uuid",User.UUID},
							{"opponent","24"}
						}
						);
						break;
				}
			}
			if (d != null)
			{
				// Putting the JSON text in the field lets the user edit it before Send parses it
				// back.
				parameterInput.text = d.ToString();
			}
			
			
		}
		);
		
		
		// Keys are the request names; a name found in two enums would throw a duplicate key error here.
		requestBList.Add(_request,b);
	}
	
	private void initConnection()
	{
		// Starts a fresh map that holds only the connect button; runs at startup and after a
		// disconnect.
		requestBList = new Dictionary<object, Button>();
		addRequestButton(HTSocketModel.HTSocketRequestType.connect.ToString());
	}
	
	#endregion
	
	#region ISocialConnectionScreen implementations
	
	public event EventHandler<SocketConnectionScreenEventArgs> OnSocketConnectionScreenEvent;
	
	/// <summary>
	/// The getters are private, so these values are set from outside and read only by the request
	/// button handlers.
	/// </summary>
	public HTDevice Device{ private get; set; }

	public HTUser User{ private get; set; }

	public HTQuiz Quiz{ private get; set; }

	public HTMatch FriendlyMatch{ private get; set; }
    
    #endregion
    
    #region ISocialConnectionScreen Interface implemenetation
    
    public void OnSocketConnect()
    {
        // Destroys the previous button set, the connect button, before building the full list.
        foreach (KeyValuePair<object, Button> b in requestBList)
        {
            Destroy(b.Value.gameObject);
        }
        
        // The first button in the input panel is hidden once connected.
        bRequest = m_InputPanel.GetComponentInChildren<Button>();
        bRequest.gameObject.SetActive(false);
        
        // load request buttons for api methods
        string[] list = Enum.GetNames(typeof(NodeServer.AccountRequest));
        // The map is replaced because the old entries point at destroyed buttons.
        requestBList = new Dictionary<object, Button>();
        for (int i = 1; i < list.Length; i++)
        {
            // Looks names up by value 1 to n-1 ("none", value 0 in both enums, is no request), which
            // assumes both enums run in order; a gap yields null names.
            addRequestButton(Enum.GetName(typeof(NodeServer.AccountRequest), i));
        }
        
        list = Enum.GetNames(typeof(NodeServer.MatchRequest));
        for (int i = 1; i < list.Length; i++)
        {
            addRequestButton(Enum.GetName(typeof(NodeServer.MatchRequest), i));
        }
        
        // disconnect goes last, after all account and match requests.
        addRequestButton(HTSocketModel.HTSocketRequestType.disconnect.ToString());
    }
    
    public void OnSocketDisconnect()
    {
        foreach (KeyValuePair<object, Button> b in requestBList)
        {
            // Every current button is destroyed before initConnection restores the connect button
            // on its own.
            Destroy(b.Value.gameObject);
        }
        initConnection();
    }
    
    private void showMessage(string _message)
    {
        m_MessagePanel.SetActive(true);
        // The text goes on a Text component on the message panel itself.
        m_MessagePanel.GetComponent<Text>().text = _message;
    }
    
    public void Trace(string _data)
    {
        // Each entry copies the log template and moves to sibling index 0, so the newest entry is
        // listed first.
        GameObject g = m_logPanel.transform.Duplicate().gameObject;
        g.transform.SetSiblingIndex(0);
        Text t = g.GetComponentInChildren<Text>();
        t.text = _data;
    }
    
    private void clearLog()
    {
        GameObject g = m_logPanel.transform.parent.gameObject;
        // Passing false gathers only active objects, so the template, hidden in Start, is kept
        // while the entries are destroyed; the parent itself is skipped by its instance id.
        RectTransform[] actions = g.GetComponentsInChildren<RectTransform>(false);
        foreach (RectTransform rt in actions)
        {
            if (rt.gameObject.GetInstanceID() != g.GetInstanceID())
            {
                Destroy(rt.gameObject);
            }
        }
    }
    
    #endregion
}
