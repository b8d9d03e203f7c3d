/*
 * Client-side game logic for a quiz match played over a Socket.IO connection: it builds JSON
 * requests for match lists, match creation, rounds, questions, cheats and tournaments, and turns
 * the server's replies into HTMatch, HTQuiz, HTTournament and HTUser state that it publishes
 * through events. Outgoing calls go through Request, which can hold a queued entry per request
 * type so that a repeat of the same request is dropped until its reply arrives. Incoming events
 * for the request table pass through onResponse, which consumes the queued entry before running
 * the handler. Most in-game handlers read and write the shared friendlyMatch and Quiz objects, so
 * the order of replies matters.
 */
using UnityEngine;
using System.Collections.Generic;
using static NodeServer;
using SocketIO;
using System;

public class MatchModel : HTModel, IMatchModel
{
	#region Local Viariables
	/// <summary>
	/// Provides IsConnected and the Socket used by every emit and listener; it is assigned in the
	/// constructor and can be replaced through the SocketModel setter.
	/// </summary>
	private IHTSocketModel		socketModel;
	/// <summary>
	/// The signed-in player; every request payload reads user.UUID, so it must be set through the
	/// User setter before any request method runs.
	/// </summary>
	private HTUser				user;
	
	/// <summary>
	/// Remembered by ListPastMatchesRequest and GetUnfinishedMatchResultRequest, and passed with
	/// the past_match_list event so listeners know whose history it is.
	/// </summary>
	private HTUser				opponent;
	
	/// <summary>
	/// The match currently being played; request builders read its ID, RoundID, Type and Action,
	/// and most round, answer and result handlers update it or replace it.
	/// </summary>
	private HTMatch				friendlyMatch;
	
	private JSONObject			questionCategories;

    /// <summary>
    /// Set by OpenGameRequest so that repeated taps do not emit open_game twice; cleared by
    /// GetRematchListRequest and by the match list, attack, category and question replies.
    /// </summary>
    private bool isOpenGame = false;
	
	/// <summary>
	/// Set by AcceptMatchRequest; attackNowResponse and opponentTurnResponse read it and clear it,
	/// so only the first reply after an accept takes the accept path.
	/// </summary>
	private bool isAcceptMatch = false;
	
	/// <summary>
	/// The tournament that detail, match list, league table and CONTINUE time-up handling work on;
	/// it must be set before any of those replies arrive.
	/// </summary>
	private HTTournament currentTournament;
	
	/// <summary>
	/// Updated by OpenGameRequest from the opened match and read by CheckCurrentMatchType to choose
	/// which list to reload.
	/// </summary>
	private HTMatch.MatchType currentMatchType = HTMatch.MatchType.FRIENDLY;
	#endregion
	
	
	/// <summary>
	/// These two events start with an empty delegate, so they can be raised with no subscribers;
	/// the other three are raised directly.
	/// </summary>
	public event EventHandler<MatchModelSocketEventArgs> MatchModelSocketEventHandler = delegate { };
    public event EventHandler<ModelMatchesEventArgs> MatchesEventHandler = delegate { };
    public event EventHandler<MatchModelEventArgs> MatchModelEventHandler;
	public event EventHandler<UserEventArgs> UserEventHandler;
	public event EventHandler<QuizUpdateEventArgs> QuizUpdateEventHandler;
	
	/// <summary>
	/// Write-only, so a caller can swap the socket model without reading it back.
	/// </summary>
	public IHTSocketModel SocketModel { set{ socketModel = value; } }
    /// <summary>
    /// Used by Request to reinitialise the device when the socket model reports a disconnect, and
    /// by matchListResponse to look up online opponents.
    /// </summary>
    public IAccountModel AccountModelInstance { private get; set; }
    public HTUser User { set{ user = value; } }
    public HTQuiz Quiz { get; private set; }
    public HTMatch FriendlyMatch { get { return friendlyMatch; } }
    public HTMatch[] ActiveMatches { get; private set; }
    public HTMatch[] PendingMatches { get; private set; }
    
    /// <summary>
    /// Backing field that tournamentListResponse, tournamentDetailResponse and
    /// enrolledTournamentResponse read and write directly, bypassing the private setter.
    /// </summary>
    private HTTournament[] tournaments;
    public HTTournament[] Tournaments 
	{ 
		get
		{
			return tournaments;
		}
		private set
		{
			tournaments = value;
		}
	}

	public List<Notification> NotificationList { get; private set; }
	public HTTournament CurrentTournament { get { return currentTournament; } }

	#region Local Functions
	/// <summary>
	/// Wires every response name to a handler, so the socket model must already hold a live Socket
	/// when this runs.
	/// </summary>
	public MatchModel(IHTSocketModel _socketModel)
	{
		this.socketModel = _socketModel;
		
		socket = socketModel.Socket;

        Quiz = new HTQuiz();
        friendlyMatch = new HTMatch();
        NotificationList = new List<Notification>();

        // Each entry pairs an outgoing request with the reply that closes it and that reply's
        // handler; entries with MatchRequest.none are reached only through onResponse's fallback
        // lookup when no queued request matches.
        requestDatas = new RequestData[] {
			new RequestData(true, MatchRequest.list_match, MatchResponse.match_list, matchListResponse),
			new RequestData(false, MatchRequest.none, MatchResponse.tournament_match_list, tournamentMatchListResponse),
            new RequestData(false, MatchRequest.none, MatchResponse.match_list_add, matchListAddResponse),
            new RequestData(false, MatchRequest.rematch_list, MatchResponse.rematch_list, rematchListResponse),
            new RequestData(false, MatchRequest.get_unfinished_match_result, MatchResponse.unfinished_match_result, unfinishedMatchResultResponse),
			new RequestData(false, MatchRequest.list_past_matches, MatchResponse.past_match_list, pastMatchListResponse),
            new RequestData(false, MatchRequest.nudge_opponent, MatchResponse.nudged_opponent, nudgeOpponentResponse),
            new RequestData(true, MatchRequest.none, MatchResponse.attack_now, attackNowResponse),
            new RequestData(true, MatchRequest.none, MatchResponse.choose_category_now, chooseCategoryResponse),
            new RequestData(true, MatchRequest.none, MatchResponse.opponent_turn, opponentTurnResponse),
            new RequestData(true, MatchRequest.none, MatchResponse.spinned_wheel, spinnedWheelResponse),
			new RequestData(false, MatchRequest.list_question_category, MatchResponse.question_categories, questionCategoriesResponse),
			new RequestData(false, MatchRequest.none, MatchResponse.show_question, showQuestionResponse),
            new RequestData(false, MatchRequest.none, MatchResponse.create_match_success, createMatchSuccessResponse),
            new RequestData(false, MatchRequest.none, MatchResponse.create_match_fail, createMatchFailResponse),
            new RequestData(false, MatchRequest.none, MatchResponse.accept_match_fail, acceptMatchFailResponse),
            new RequestData(false, MatchRequest.answer_question, MatchResponse.checked_answer, checkedAnswerResponse),
            new RequestData(true, MatchRequest.none, MatchResponse.time_up, timeupResponse),
            new RequestData(true, MatchRequest.none, MatchResponse.countdown, countDownResponse),
			new RequestData(true, MatchRequest.none, MatchResponse.match_result, matchResultResponse),
			new RequestData(false, MatchRequest.get_league_table, MatchResponse.leaguetable, leagueTableResponse),
			new RequestData(true, MatchRequest.none, MatchResponse.refresh_list, refreshListReponse),
            new RequestData(true, MatchRequest.none, MatchResponse.notification, notificationResponse),
			new RequestData(false, MatchRequest.list_tournament, MatchResponse.tournament_list, tournamentListResponse),
			new RequestData(false, MatchRequest.none, MatchResponse.tournament_detail, tournamentDetailResponse),
			new RequestData(true, MatchRequest.join_tournament, MatchResponse.enrolled_tournament, enrolledTournamentResponse),
			new RequestData(true, MatchRequest.count_match, MatchResponse.match_count, matchCountResponse),
		};
        
        // All table replies share onResponse, which then uses the event name to pick the handler.
        for(int i=0; i<requestDatas.Length; i++)
        {
        	socket.On(requestDatas[i].MatchResponse.ToString(), onResponse);
        }
        
        // The three cheat replies bypass onResponse, so they never touch the request queue and
        // never raise MatchModelSocketEventHandler.
        socket.On(MatchResponse.cheat_eliminate.ToString(), cheatEliminateResponse);
		socket.On(MatchResponse.cheat_extend.ToString(), cheatExtendResponse);
		socket.On(MatchResponse.cheat_power.ToString(), cheatPowerResponse);

        requestList = new List<RequestData>();
    }
	
	/// <summary>
	/// Reloads whichever list fits the last opened match type: friendly reloads the active list and
	/// asks the view for the friendly screen, tournament reloads the current tournament's matches.
	/// </summary>
	public void CheckCurrentMatchType()
	{
		if (currentMatchType == HTMatch.MatchType.FRIENDLY)
        {
            ListActiveMatchesRequest();
            MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.show_friendly_match));
        }
        else if (currentMatchType == HTMatch.MatchType.TOURNAMENT)
        {
            ListTournamentMatchRequest(currentTournament);
        }
	}
	
	/// <summary>
	/// The match_count reply is handled by matchCountResponse, which stores the three counts on
	/// user.
	/// </summary>
	public void CountMatchRequest()
	{
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
		{
			{"uuid", user.UUID}			
		});

		Request(MatchRequest.count_match, jsonObject);
	}
	
	public void ConfirmContinue()
	{
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
		{
			{"uuid", user.UUID}			
		});

		Request(MatchRequest.confirm_continue, jsonObject);
	}
	
	#region Request To Node Server
	public void Request(MatchRequest mrt)
	{
		Request(mrt, null);
	}
	
	/// <summary>
	/// If the socket model says it is disconnected, the flag is set back to true and device init is
	/// requested before emitting. Requests with no table entry are emitted at once and never
	/// queued. Table requests are emitted only if none of the same kind is waiting for a reply, or
	/// if their entry allows duplicates; otherwise the call is silently dropped.
	/// </summary>
	public void Request(MatchRequest mrt, JSONObject _data)
	{	
		if (!socketModel.IsConnected)
		{
			socketModel.IsConnected = true;
			AccountModelInstance.InitDeviceRequest(false);
		}

		// Array.FindIndex returns the first matching entry, so each MatchRequest is expected to
		// appear at most once in the table.
		int index = Array.FindIndex(requestDatas, res => res.MatchRequest == mrt);
		if (index == -1)
		{
			socket.Emit(mrt.ToString(), _data);
		}
		else
		{
			// Example: list_past_matches is emitted, then asked for again before past_match_list
			// arrives; the second call finds the queued entry and emits nothing unless that entry
			// allows duplicates.
			int index2 = requestList.FindIndex(res => res.MatchRequest == mrt);
			if (index2 == -1 || requestDatas[index].canDuplicate)
			{
				requestList.Add(requestDatas[index]);
				socket.Emit(mrt.ToString(), _data);
			}
		}
	}
	
	/// <summary>
	/// Active and pending lists share list_match and differ only in the type field, which
	/// matchListResponse reads back to decide where the list goes.
	/// </summary>
	public void ListActiveMatchesRequest()
    {
        JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
            {
                { "uuid", user.UUID },
                { "type", HTMatch.GameType.ACTIVE.ToString() }
            });

        Request(MatchRequest.list_match, jsonObject);
    }
    
    public void ListPendingMatchesRequest()
    {
        JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
            {
                { "uuid", user.UUID },
                { "type", HTMatch.GameType.PENDING.ToString() }
            });

        Request(MatchRequest.list_match, jsonObject);
    }
	
	/// <summary>
	/// A null argument keeps the previously stored tournament, so at least one earlier call must
	/// have set currentTournament.
	/// </summary>
	public void ListTournamentMatchRequest(HTTournament tournament)
	{
		if(tournament != null)
		{
			currentTournament = tournament;
		}
		
		// LIST_TOURNAMENT tells tournamentDetailResponse to refresh the tournament without raising
		// tournament_detail; get_tournament_details has no table entry, so it is emitted without
		// queuing.
		currentTournament.RequestType = HTTournament.RequestTypes.LIST_TOURNAMENT;
		
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
			{
				{ "uuid", user.UUID },
				{ "tournamentid", currentTournament.TournamentID.ToString() }
			});
		
		Request(MatchRequest.get_tournament_details, jsonObject);
	}
	
	/// <summary>
	/// Same create_match request as ChallengeFriendRequest, but with challenge "0" and rematch "1"
	/// instead of "1" and "0".
	/// </summary>
	public void CreateMatchRequest(HTUser _opponent)
	{
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
			{
				{ "host", user.UUID },
				{ "guest", _opponent.UUID },
				{ "challenge", "0" },
				{ "rematch", "1" }
			});
		Request(MatchRequest.create_match, jsonObject);
	}
	
	public void ChallengeFriendRequest(HTUser opponent)
	{
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
		{
			{ "host", user.UUID },
			{ "guest", opponent.UUID },
			{ "challenge", "1" },
			{ "rematch", "0" }
		});
		Request(MatchRequest.create_match, jsonObject);
	}
	
	/// <summary>
	/// Only the host is sent; the create_match_success or create_match_fail handlers report the
	/// outcome.
	/// </summary>
	public void CreateRandomMatchRequest()
	{
		Dictionary<string,string> dict = new Dictionary<string, string>()
		{
			{ "host", user.UUID }
		};
		
		Request(MatchRequest.create_match_random, new JSONObject(dict));
	}
	
	/// <summary>
	/// The nudged_opponent reply raises an event carrying no data.
	/// </summary>
	public void NudgeOpponentRequest(HTMatch match)
    {
        JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
            {
                { "initiator", user.UUID },
                { "matchtype", match.Type.ToString() },
				{ "match_id", match.ID },
                { "opponent", match.Opponent.UUID }
            });

        Request(MatchRequest.nudge_opponent, jsonObject);
    }
	
	/// <summary>
	/// Clearing isOpenGame here lets a later OpenGameRequest go through even if no reply closed the
	/// previous open.
	/// </summary>
	public void GetRematchListRequest()
	{
		isOpenGame = false;
		
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>{{ "uuid", user.UUID }});

		Request(MatchRequest.rematch_list, jsonObject);
	}

	/// <summary>
	/// The accepted match becomes friendlyMatch, and isAcceptMatch lets the next attack_now or
	/// opponent_turn reply be treated as the result of this accept.
	/// </summary>
	public void AcceptMatchRequest(HTMatch _match)
	{
		isAcceptMatch = true;
		friendlyMatch = _match;
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
		{
			{ "uuid", user.UUID },
			{ "match_id", _match.ID }
		});

		Request(MatchRequest.accept_match, jsonObject);
	}

	/// <summary>
	/// Ignored while a previous open is still unanswered; otherwise the match becomes friendlyMatch
	/// and its type becomes currentMatchType before open_game is sent.
	/// </summary>
	public void OpenGameRequest(HTMatch _match)
	{
		if (!isOpenGame)
		{
			isOpenGame = true;
			
			Dictionary<string,string> dict = new Dictionary<string, string>
			{
				{ "matchtype", _match.Type.ToString() },
				{ "match_id", _match.ID },
				{ "uuid", user.UUID }
			};
	
			friendlyMatch = _match;
			currentMatchType = _match.Type;
	
			Request(MatchRequest.open_game, new JSONObject(dict));
		}
	}

	/// <summary>
	/// match_end carries the match's EndDateTime, which matchListResponse fills from endedperiod
	/// when the list had it.
	/// </summary>
	public void GetMatchResultRequest(HTMatch _match)
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID },
			{ "matchtype", _match.Type.ToString() },
			{ "match_id", _match.ID },
			{ "match_end", _match.EndDateTime }
		};
		Request(MatchRequest.get_match_result, new JSONObject(dict));
	}

	/// <summary>
	/// The opponent is stored before sending; unfinishedMatchResultResponse later attaches the
	/// result to friendlyMatch.
	/// </summary>
	public void GetUnfinishedMatchResultRequest(HTMatch _match, HTUser _opponent)
	{
		opponent = _opponent;

		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID },
			{ "matchtype", _match.Type.ToString() },
			{ "match_id", _match.ID }
		};
		Request(MatchRequest.get_unfinished_match_result, new JSONObject(dict));
	}
	#endregion
	
	#region Request To Node Server
	/// <summary>
	/// The match ID comes from the argument but the round ID always comes from friendlyMatch.
	/// </summary>
	public void ListQuestionCategoryRequest(HTMatch _match)
	{
		JSONObject jsonObject = new JSONObject(new Dictionary<string,string>
			{
                { "matchtype", _match.Type.ToString() },
				{ "match_id", _match.ID },
				{ "round_id", friendlyMatch.RoundID }
			});

		Request(MatchRequest.list_question_category, jsonObject);
	}

	/// <summary>
	/// Only the type is read from the argument; the match and round IDs always come from
	/// friendlyMatch.
	/// </summary>
	public void SpinEventWheelRequest(HTMatch _match)
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "matchtype", _match.Type.ToString() },
			{ "match_id", friendlyMatch.ID },
			{ "round_id", friendlyMatch.RoundID },
            { "attacker", user.UUID }
		};
		Request(MatchRequest.spin_event_wheel, new JSONObject(dict));
	}

	public void SpinEventWheelRedoRequest(HTMatch _match)
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "matchtype", _match.Type.ToString() },
			{ "match_id", friendlyMatch.ID },
			{ "round_id", friendlyMatch.RoundID },
            { "attacker", user.UUID }
		};
		Request(MatchRequest.spin_event_wheel_redo, new JSONObject(dict));
	}

	public void ConfirmEventWheelRequest()
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "matchtype", friendlyMatch.Type.ToString() },
			{ "match_id", friendlyMatch.ID },
            { "round_id", friendlyMatch.RoundID },
            { "attacker", user.UUID }
		};

		Request(MatchRequest.confirm_event_wheel, new JSONObject(dict));
	}

	/// <summary>
	/// If the argument has no round, friendlyMatch's round is copied into it; the payload itself
	/// always takes IDs from friendlyMatch and only the category from the argument.
	/// </summary>
	public void SelectQuestionCategoryRequest(HTMatch _match)
	{
		if (_match.RoundID == null) {
            _match.RoundID = friendlyMatch.RoundID;
        }
		
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "matchtype", friendlyMatch.Type.ToString() },
			{ "match_id", friendlyMatch.ID },
			{ "round_id", friendlyMatch.RoundID },
			{ "category", _match.CategoryID },
			{ "uuid", user.UUID }
		};
		
		Request(MatchRequest.select_question_category, new JSONObject(dict));
	}

	/// <summary>
	/// The chosen option is copied into the shared Quiz before sending, while question ID and
	/// number come from the last show_question reply.
	/// </summary>
	public void AnswerQuestionRequest(HTQuiz _quiz) 
	{
		Quiz.SelectedOption = _quiz.SelectedOption;
		
        Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID },
			{ "action", friendlyMatch.Action.ToString() },
			{ "matchtype", friendlyMatch.Type.ToString() },
			{ "match_id", friendlyMatch.ID },
			{ "round_id", friendlyMatch.RoundID },
			{ "question", Quiz.QuestionID },
			{ "questionnum", Quiz.QuestionNum.ToString() },
			{ "answer", _quiz.SelectedOption.ToString() },
            { "secondchance", _quiz.SecondChance.ToString() }
		};
		Request(MatchRequest.answer_question, new JSONObject(dict));
	}
	
	/// <summary>
	/// Sends only when no second chance has been bought and the last checked answer was wrong;
	/// otherwise it does nothing.
	/// </summary>
	public void SkipSecondChanceRequest()
	{
		if (Quiz.SecondChance == 0 && !Quiz.AnswerCorrect)
		{
			Dictionary<string,string> dict = new Dictionary<string, string>
			{
				{ "uuid", user.UUID },
				{ "action", friendlyMatch.Action.ToString() },
				{ "matchtype", friendlyMatch.Type.ToString() },
				{ "match_id", friendlyMatch.ID },
				{ "round_id", friendlyMatch.RoundID },
				{ "questionnum", Quiz.QuestionNum.ToString() }
			};
			Request(MatchRequest.skip_secondchance, new JSONObject(dict));
		}
	}

	public void UseCheatRequet(HTQuiz _quiz)
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "matchtype", friendlyMatch.Type.ToString() },
			{ "match_id", friendlyMatch.ID },
			{ "round_id", friendlyMatch.RoundID },
			{ "uuid", user.UUID },
			{ "action", friendlyMatch.Action.ToString() },
			{ "questionnum", Quiz.QuestionNum.ToString() },
			{ "cheat", HTQuiz.GetCheatCode(_quiz.CheatCode) },
			{ "question", Quiz.QuestionID },
			{ "secondchance", Quiz.SecondChance.ToString() }	// only for Skip button
		};

		Request(MatchRequest.use_cheat, new JSONObject(dict));
	}

	/// <summary>
	/// The count is raised before sending, so a later SkipSecondChanceRequest sees a nonzero count
	/// and sends nothing.
	/// </summary>
	public void BuySecondChanceRequest(HTQuiz _quiz)
	{
		Quiz.SecondChance++;

		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID },
			{ "action", friendlyMatch.Action.ToString() },
			{ "matchtype", friendlyMatch.Type.ToString() },
			{ "match_id", friendlyMatch.ID },
			{ "round_id", friendlyMatch.RoundID },
			{ "questionnum", Quiz.QuestionNum.ToString() }
		};

		Request(MatchRequest.buy_secondchance, new JSONObject(dict));
	}
	
	public void ListTournamentRequest()
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID }
		};

		Request(MatchRequest.list_tournament, new JSONObject(dict));
	}
	
	public void GetTournamentDetailsRequest(HTTournament tournament)
	{
		currentTournament = tournament;
		currentTournament.RequestType = HTTournament.RequestTypes.GET_DETAIL;
		
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID },
			{ "tournamentid", tournament.TournamentID.ToString() }
		};

		Request(MatchRequest.get_tournament_details, new JSONObject(dict));
	}
	
	/// <summary>
	/// Location values are read from local storage as they are when the request is built.
	/// </summary>
	public void JoinTournamentRequest(HTTournament _tournament)
	{
        Dictionary<string,string> dict = new Dictionary<string, string>
            {
                { "uuid", user.UUID },
                { "tournament", _tournament.TournamentID.ToString() },
                { "country", LocalStorage.GetData(LocalStorage.Locale) },
                { "area", LocalStorage.GetData(LocalStorage.AdministrativeAreaLevel) },
                { "location_lat", LocalStorage.GetData(LocalStorage.Latitude) },
                { "location_lng", LocalStorage.GetData(LocalStorage.Longitude) }
            };

		Request(MatchRequest.join_tournament, new JSONObject(dict));
	}
	
	/// <summary>
	/// friendlyMatch is replaced so that a following match_result reply attaches its record to this
	/// match.
	/// </summary>
	public void AcknowledgeMatchEndRequest(HTMatch _match)
	{
		friendlyMatch = _match;
		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID },
			{ "host", _match.IsHost ? "1" : "0" },
			{ "matchtype", _match.Type.ToString() },
			{ "match_id", _match.ID }
		};

		Request(MatchRequest.acknowledge_match_end, new JSONObject(dict));
	}

	/// <summary>
	/// Kept so the past_match_list event can report which opponent the history belongs to.
	/// </summary>
	public void ListPastMatchesRequest(HTUser _opponent)
	{
		opponent = _opponent;

		Dictionary<string,string> dict = new Dictionary<string, string>
		{
			{ "uuid", user.UUID },
			{ "opponent", _opponent.UUID }
		};

		Request(MatchRequest.list_past_matches, new JSONObject(dict));
	}
	
	public void GetLeagueTableRequest(HTTournament tournament)
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
			{
				{ "uuid", user.UUID },
				{ "tournament_id", tournament.TournamentID.ToString() }
			};
		
		Request(MatchRequest.get_league_table, new JSONObject(dict));
	}
	
	/// <summary>
	/// get_powershot_question has no table entry, so each call is emitted and the reply goes
	/// through whichever listener handles its name.
	/// </summary>
	public void GetPowerShotQuestionRequest()
	{
		Dictionary<string,string> dict = new Dictionary<string, string>
			{
				{ "uuid", user.UUID },
				{ "matchtype", friendlyMatch.Type.ToString() },
				{ "match_id", friendlyMatch.ID },
				{ "round_id", friendlyMatch.RoundID }
			};
		
		Request(MatchRequest.get_powershot_question, new JSONObject(dict));
	}

	#endregion
	
	#region Node Server Recieve Function
	/// <summary>
	/// A reply first looks for a queued request with this response and consumes it; if none is
	/// queued, the handler is taken straight from the table, which is how unrequested replies such
	/// as attack_now are handled.
	/// </summary>
	private void onResponse(SocketIOEvent se)
	{
		MatchResponse rp = (MatchResponse)Enum.Parse(typeof(MatchResponse), se.name);
		int index = requestList.FindIndex(res => res.MatchResponse == rp);
		try
		{
			if (index == -1)
			{
				int index2 = Array.FindIndex(requestDatas, res => res.MatchResponse == rp);
				if (index2 == -1)
				{
					UnityEngine.Debug.Log("Error No found in the request data: "+ se.data);
				}
				else
				{
					requestDatas[index2].SocketIOEventHandler(se);
				}
			}
			else
			{
				// The entry leaves the queue before its handler runs, so the handler may send the
				// same request again (as a stale tournament list does).
				RequestData request = requestList[index];
				requestList.RemoveAt(index);
				// Resetting the index stops the catch block from removing a second, unrelated
				// entry if the handler throws after the removal.
				index = -1;
				request.SocketIOEventHandler(se);
			}
			// Every handled reply is announced with its data, as AccountModel's OnMessageResponse does.
			MatchModelSocketEventHandler(this, new MatchModelSocketEventArgs(rp, se.data));
		}
		catch (Exception e)
		{
			if (index != -1)
			{
				requestList.RemoveAt(index);
			}
			UnityEngine.Debug.LogError("onResponse Error: " + e.StackTrace);
			UnityEngine.Debug.LogError("onResponse Error: " + se.data.ToString());
		}
	}
	
	private void matchListResponse(SocketIOEvent se)
	{
		matchListResponse(se, HTMatch.MatchType.FRIENDLY);
	}
	
	private void tournamentMatchListResponse(SocketIOEvent se)
	{
		matchListResponse(se, HTMatch.MatchType.TOURNAMENT);
	}

	/// <summary>
	/// Builds HTMatch objects from the list and files them by match type and by the reply's type
	/// field: friendly lists go to user and MatchesEventHandler, tournament lists go to
	/// currentTournament and MatchModelEventHandler.
	/// </summary>
	private void matchListResponse(SocketIOEvent se, HTMatch.MatchType matchType)
	{
        // Any match list reply ends a pending open, so the player can open another game.
        isOpenGame = false;

        List<HTMatch> list = new List<HTMatch>();

        List<JSONObject> js = se.data.GetField("list").list;


		HTMatch.GameType gameType;
		// A missing or empty type field is treated as ACTIVE.
		if (se.data.HasField("type") && se.data.GetField("type").str != string.Empty)
		{
			gameType = HTMatch.GetGameType(se.data.GetField("type").str);
		}
		else
		{
			gameType = HTMatch.GameType.ACTIVE;
		}

        foreach (JSONObject json in js)
        {
			HTMatch match = new HTMatch();

            if (json.HasField("status_text") && !json.GetField("status_text").IsNull)
            {
                match.Status_Text = getJsonObjectString(json, "status_text");
            }

            match.ID = getJsonObjectString(json, "matchid");
			// The host flag arrives as a number; 1 means the user is host.
			match.IsHost = (int)json.GetField("host").f == 1;
			
			match.Opponent = new HTUser(json.GetField("opponent").str);
			match.Opponent.UUID = json.GetField("opponentid").str;
			// Online status comes from the account model's list of online UUIDs at parse time, not
			// from the reply.
			match.Opponent.OnlineStatus = AccountModelInstance.OnlineUsersUUID.IndexOf(match.Opponent.UUID) > -1;
			match.Opponent.ThumbnailURL = json.GetField("opponent_photo").str;

            // Scores are stored as the JSON text of the field.
            match.HostScore = json.GetField("host_score").ToString();
            match.GuestScore = json.GetField("guest_score").ToString();

            match.Status = HTMatch.GetMatchStatus(json.GetField("status").str);

            if (match.Status == HTMatch.MatchStatus.WAITING_FOR_ATTACK)
            {
                match.Action = HTMatch.ActionType.ATTACK;
            }
            else if (match.Status == HTMatch.MatchStatus.WAITING_FOR_DEFEND)
            {
                match.Action = HTMatch.ActionType.DEFEND;
            }
			
			match.ExpiredTime = json.GetField("action_due").str;
			
			if (json.HasField("type"))
			{
				match.Type = HTMatch.GetMatchType(json.GetField("type").str);
			}
			else
			{
				match.Type = matchType;
			}
			
			// Example: an active friendly match where the user is host gets "Friendly Home"; in a
			// pending list the same match gets "Friendly Match".
			if (gameType == HTMatch.GameType.ACTIVE)
			{
				if (match.Type == HTMatch.MatchType.FRIENDLY)
				{
					match.Title = "Friendly "+(match.IsHost ? "Home" : "Away");
				}
				else if (match.Type == HTMatch.MatchType.TOURNAMENT)
				{
					match.Title = "Tournament "+(match.IsHost ? "Home" : "Away");
				}
			}
			else
			{
				if (match.Type == HTMatch.MatchType.FRIENDLY)
				{
					match.Title = "Friendly Match";
				}
				else if (match.Type == HTMatch.MatchType.TOURNAMENT)
				{
					match.Title = "Tournament Match";
				}
			}
			
			match.LapsedTime = (int)json.GetField("lapsed").n;
			if (json.HasField("action_needed"))
			{
				match.ActionNeed = (int)json.GetField("action_needed").n == 1;
			}
			if (json.HasField("endedperiod"))
			{
				match.EndDateTime = getJsonObjectString(json, "endedperiod");
			}
			
			// An expired match is shown as ended whatever status the server sent.
			if (match.IsExpired)
			{
				match.Status = HTMatch.MatchStatus.ENDED;
			}
			
			list.Add(match);
        }
		
		if (matchType == HTMatch.MatchType.FRIENDLY)
		{
			if (gameType == HTMatch.GameType.ACTIVE)
			{
				user.ActiveMatches = list;
		        MatchesEventHandler(this, new ModelMatchesEventArgs(HTMatch.GameType.ACTIVE, list));
			}
			else if (gameType == HTMatch.GameType.PENDING)
			{
				user.PendingMatches = list;
		        MatchesEventHandler(this, new ModelMatchesEventArgs(HTMatch.GameType.PENDING, list));
			}
		}
		else if (matchType == HTMatch.MatchType.TOURNAMENT)
		{
			// Tournament lists overwrite the matches of currentTournament, so the tournament they
			// belong to must be the one stored there.
			currentTournament.Matches = list.ToArray();
			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.tournament_match_list, currentTournament));
		}
	}

    /// <summary>
    /// Only players flagged active (1) become rematch entries, each wrapped in an HTMatch as its
    /// Opponent.
    /// </summary>
    private void rematchListResponse(SocketIOEvent se)
    {
        List<JSONObject> js = se.data.GetField("list").list;
        List<HTMatch> users = new List<HTMatch>();
        for (int i = 0; i < js.Count; i++)
        {
            HTUser us = new HTUser(false);
            us.UUID = js[i].GetField("uuid").str;
            us.TeamName = js[i].GetField("name").str;
            us.ThumbnailURL = js[i].GetField("photo").str;
            us.Level = getJSONObjectInt(js[i], "level") ;
			us.TotalMatchWin = getJSONObjectInt(js[i], "win") ;
			us.TotalMatchDraw = getJSONObjectInt(js[i], "draw") ;
			us.TotalMatchLose = getJSONObjectInt(js[i], "lost") ;
            us.IsActive = getJSONObjectInt(js[i], "active") == 1;
            if (us.IsActive)
            {
				HTMatch match = new HTMatch();
				match.Opponent = us;
                users.Add(match);
            }
        }
        MatchesEventHandler(this, new ModelMatchesEventArgs(MatchResponse.rematch_list, users));
    }

	private void matchListAddResponse(SocketIOEvent se)
	{
		HTMatch match = new HTMatch();
		// Enum.Parse needs the type string to equal a MatchType member name exactly, for example
		// FRIENDLY.
		match.Type = (HTMatch.MatchType)Enum.Parse(typeof(HTMatch.MatchType), se.data.GetField("type").str);
		match.IsHost = se.data.GetField("host").b;
		match.Opponent = new HTUser(false);
		match.Opponent.UUID = se.data.GetField("guest").str;
		if (se.data.HasField("guest_oauthname"))
		{
			match.Opponent.Name = se.data.GetField("guest_oauthname").str;
		}
		match.Opponent.TeamName = se.data.GetField("guest_name").str;
		match.Opponent.ThumbnailURL = se.data.GetField("guest_photo").str;
		match.HostScore = se.data.GetField("host_score").ToString();
		match.GuestScore = se.data.GetField("guest_score").ToString();
		match.Status = HTMatch.GetMatchStatus(se.data.GetField("status").str);
		match.TimeAllowed = se.data.GetField("time_allowed").ToString();
		
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.match_list_add, match));
	}
    
    private void nudgeOpponentResponse(SocketIOEvent se)
    {
        MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.nudged_opponent));
    }

	/// <summary>
	/// Acts only when an open or accept is waiting; otherwise the reply is ignored. It clears both
	/// flags, marks the user as attacker with a fixed spin, and fills IDs, timing and opponent data
	/// into friendlyMatch.
	/// </summary>
	private void attackNowResponse(SocketIOEvent se)
	{
		if (isOpenGame || isAcceptMatch)
		{
			isOpenGame = false;
			isAcceptMatch = false;
			
	        friendlyMatch.Action = HTMatch.ActionType.ATTACK;
			friendlyMatch.ID = getJsonObjectString(se.data, "match_id");
	        friendlyMatch.RoundID = getJsonObjectString(se.data, "round_id");
	        friendlyMatch.TotalTime = (int)se.data.GetField("time_total").n;
	        friendlyMatch.SpinCode = HTMatch.SpinEvent.FIXED;
	        
	        if (se.data.HasField("time_lapsed"))
	            friendlyMatch.LapsedTime = (int)se.data.GetField("time_lapsed").n;
	
	        if (se.data.HasField("opponent") && se.data.GetField("opponent").HasField("online"))
	        {
	            JSONObject opponent = se.data.GetField("opponent");
	            friendlyMatch.Opponent.OnlineStatus = (int)opponent.GetField("online").f == 1;
	        }
	        
			retrieveTrophy(se);
			
	        MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.attack_now, friendlyMatch));
		}
	}
	
	/// <summary>
	/// Copies the user's trophies and country and the opponent's country and trophies from the
	/// reply when present; every trophy gets Amount 1.
	/// </summary>
	private void retrieveTrophy(SocketIOEvent se)
	{
		if (se.data.HasField("owntrophies"))
        {
			List<JSONObject> jsonTrophy = se.data.GetField("owntrophies").list;
			user.Trophies = new HTTrophy[jsonTrophy.Count];
			for (int i = 0; i < jsonTrophy.Count; i++)
			{
				user.Trophies[i].ImageURL = jsonTrophy[i].GetField("icon").str;
				user.Trophies[i].Amount = 1;
			}
        }
		if (se.data.HasField("owncountry"))
        {
			user.CountryCode = se.data.GetField("owncountry").str;
        }
        
        if (se.data.HasField("opponent"))
        {
	        JSONObject opponenet = se.data.GetField("opponent");
	        if (opponenet.HasField("country"))
	        {
	        	friendlyMatch.Opponent.CountryCode = opponenet.GetField("country").str;
	        }
			if (opponenet.HasField("trophies"))
	        {
	        	List<JSONObject> jsonTrophy = opponenet.GetField("trophies").list;
	        	friendlyMatch.Opponent.Trophies = new HTTrophy[jsonTrophy.Count];
				for (int i = 0; i < jsonTrophy.Count; i++)
				{
					friendlyMatch.Opponent.Trophies[i].ImageURL = jsonTrophy[i].GetField("icon").str;
					friendlyMatch.Opponent.Trophies[i].Amount = 1;
				}
	        }
	    }
	}
	
	/// <summary>
	/// After announcing the category turn it immediately requests the category list for the same
	/// match and round.
	/// </summary>
	private void chooseCategoryResponse(SocketIOEvent se)
	{
		isOpenGame = false;

        friendlyMatch.ID = getJsonObjectString(se.data, "match_id");
        friendlyMatch.RoundID = getJsonObjectString(se.data, "round_id");

        if (se.data.HasField("time_lapsed"))
            friendlyMatch.LapsedTime = (int)se.data.GetField("time_lapsed").n;

        if (se.data.HasField("opponent") && se.data.GetField("opponent").HasField("online"))
        {
            friendlyMatch.Opponent.OnlineStatus = (int)se.data.GetField("opponent").GetField("online").f == 1;
        }
        
        retrieveTrophy(se);
		
        MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.choose_category_now, friendlyMatch)); 
        ListQuestionCategoryRequest(friendlyMatch);
	}
	
	/// <summary>
	/// Replaces friendlyMatch with a new match built from the reply; if an accept was pending, the
	/// active list is reloaded afterwards.
	/// </summary>
	private void opponentTurnResponse(SocketIOEvent se)
	{
		HTMatch match = new HTMatch();
		match.ID = getJsonObjectString(se.data, "match_id");
        match.RoundID = getJsonObjectString(se.data, "round_id");
        match.Opponent = new HTUser(se.data.GetField("opponent").str);
		
		if (se.data.HasField("time_lapsed"))
            match.LapsedTime = (int)se.data.GetField("time_lapsed").n;

        friendlyMatch = match;
        
        MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.opponent_turn, friendlyMatch));
        
        if (isAcceptMatch)
        {
			isAcceptMatch = false;
			ListActiveMatchesRequest();
        }
	}

    private void spinnedWheelResponse(SocketIOEvent se)
    {
		string id = getJsonObjectString(se.data, "match_id");
		
		// Looks the match up in user.ActiveMatches, so the active list must already be loaded; an
		// unknown ID gets a throwaway match.
		HTMatch match = user.ActiveMatches.Find(m => m.ID == id);
		if(match == null)
		{
			match = new HTMatch();
		}
		
        match.RoundID = getJsonObjectString(se.data, "round_id");
		match.SpinCode = HTMatch.GetSpinCode(se.data.GetField("selected").str);

		friendlyMatch.RoundID = match.RoundID;
		friendlyMatch.SpinCode = match.SpinCode;
		friendlyMatch.RespinPrice = (int)se.data.GetField("respin_price").n;
		// Example: respin price 50 with 40 coins gives CanRespin false; with 50 coins it gives
		// true.
		friendlyMatch.CanRespin = friendlyMatch.RespinPrice <= user.Coin;
		// Stored separately so questionCategoriesResponse can add it to LapsedTime once.
		friendlyMatch.ScreenLapsedTime = (int)se.data.GetField("lapsed").n;
		friendlyMatch.WheelSpinDuration = (int)se.data.GetField("spinduration").n;
		
        MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.spinned_wheel, friendlyMatch));
    }

    private void questionCategoriesResponse(SocketIOEvent se)
    {
        // Fix time lapsed sync within WheelSpin timer.
        friendlyMatch.LapsedTime += friendlyMatch.ScreenLapsedTime;
        friendlyMatch.ScreenLapsedTime = 0;

        // The category list is kept as raw JSON objects.
        friendlyMatch.QuestionCategories = se.data.GetField("categories").list;
		
		friendlyMatch.SpinCode = HTMatch.GetSpinCode(se.data.GetField("wheelevent").str);
        MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.question_categories, friendlyMatch));
    }
    
    /// <summary>
    /// Ends a pending open and rebuilds the shared Quiz for the new question, including options and
    /// allowed cheats.
    /// </summary>
    private void showQuestionResponse(SocketIOEvent se)
    {
		isOpenGame = false;
		
		// round_id is get from attack.now,  when no question is found in the category, the server will return a new round_id.
		friendlyMatch.RoundID = getJsonObjectString(se.data, "round_id");

		if (se.data.HasField("wheelevent"))
		{
			friendlyMatch.SpinCode = HTMatch.GetSpinCode(se.data.GetField("wheelevent").str);
		}

		// reset quiz object
		Quiz.QuestionID = getJsonObjectString(se.data, "id");
		Quiz.RoundID = getJsonObjectString(se.data, "round_id");
        // Escaped quotes in the question text are turned back into plain quotes.
        Quiz.Question = se.data.GetField("question").str.Replace("\\\"", "\"");
        Quiz.QuestionNum = (int)se.data.GetField("questionnum").f;
        Quiz.SecondChance = (int)se.data.GetField("secondchance").f;
		Quiz.TimeAllowed = getJsonObjectString(se.data, "timeallowed");
		Quiz.CategoryName = getJsonObjectString(se.data, "category");
		
		if (se.data.HasField("image"))
		{
			Quiz.QuestionImageURL = getJsonObjectString(se.data, "image");
		}
		
		List<JSONObject> options = se.data.GetField("options").list;
        Quiz.Options = new string[options.Count];
        for (int i = 0; i < options.Count; i++)
        {
        	Quiz.Options[i] = options[i].str;
        }
        
        List<JSONObject> cheats = se.data.GetField("cheats").list;
        
        // The array has one slot per cheat, but a SKIP cheat is filled only while no second chance
        // has been bought; with cheats ELIMINATE and SKIP and SecondChance 1 the result is one
        // element followed by null.
        Quiz.CheatsAllow = new CheatElement[cheats.Count];
        for (int i = 0; i < cheats.Count; i++)
        {
        	if (cheats[i].GetField("code").str != HTQuiz.CheatCodeType.SKIP.ToString() ||
        	    (cheats[i].GetField("code").str == HTQuiz.CheatCodeType.SKIP.ToString() && Quiz.SecondChance == 0))
        	{
	        	Quiz.CheatsAllow[i] = new CheatElement(cheats[i].GetField("code").str, cheats[i].GetField("price").ToString(), cheats[i].GetField("allowed").f == 1);
	        }
        }

		// The correct answer is kept from the reply only when the server is not LIVE.
		if (socket.ServerStatus == ConnectionType.LIVE)
		{
			Quiz.Answer = null;
		}
		else
		{
			Quiz.Answer = getJsonObjectString(se.data, "ans");
		}

		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.show_question, Quiz));
    }

    /// <summary>
    /// Stores the verdict and round state in the shared Quiz; powershot is turned into the string
    /// "1" or "0".
    /// </summary>
    private void checkedAnswerResponse(SocketIOEvent se)
    {
		Quiz.AnswerCorrect = (int)se.data.GetField("correct").f == 1;
		Quiz.QuestionNum = (int)se.data.GetField("questionnum").f;
		Quiz.Answer = se.data.GetField("answer").str;
		Quiz.HasPowerShot = (int)se.data.GetField("powershot").f == 1 ? "1" : "0";
		Quiz.RoundEnded = se.data.GetField("round_ended").b;
		Quiz.SecondChancePrice = se.data.GetField("secondchanceprice").ToString();
		
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.checked_answer, Quiz));
    }

	private void cheatEliminateResponse(SocketIOEvent se)
	{
		List<JSONObject> options = se.data.GetField("options").list;
        Quiz.CheatEliminate = new string[options.Count];
        for (int i = 0; i < options.Count; i++)
        {
        	Quiz.CheatEliminate[i] = options[i].str;
        }

		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.cheat_eliminate, Quiz));
	}

	private void cheatExtendResponse(SocketIOEvent se)
	{
		Quiz.CheatExtend = se.data.GetField("extratime").ToString();
		
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.cheat_extend, Quiz));
	}

	private void cheatPowerResponse(SocketIOEvent se)
	{
        MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.cheat_power));
	}

    /// <summary>
    /// Handles timer expiry by code: SECONDCHANCE announces it and tries to skip, QUESTION counts
    /// as a wrong answer, RESPIN announces it, CONTINUE reloads the list for the match type.
    /// Unknown codes or a missing code do nothing.
    /// </summary>
    private void timeupResponse(SocketIOEvent se)
    {
    	if (se.data.HasField("code"))
    	{
    		string code = se.data.GetField("code").str;
    		
    		if (code == "SECONDCHANCE")
    		{
    			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.secondchance_timeup));
		        // The skip is sent only if SkipSecondChanceRequest's own conditions hold.
		        SkipSecondChanceRequest();
    		}
    		else if (code == "QUESTION")
    		{
    			// The expired question reuses the checked_answer event so listeners treat it like
    			// a wrong answer.
    			Quiz.AnswerCorrect = false;
    			
    			Quiz.SecondChancePrice = se.data.GetField("secondchanceprice").ToString();
    			
    			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.checked_answer, Quiz));
    		}
    		else if (code == "RESPIN")
    		{
    			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.respin_timeup));
    		}
    		else if (code == "CONTINUE" && se.data.HasField("type"))
    		{
				
				// A TOURNAMENT type reloads the matches of currentTournament, which must still be
				// set.
				string type = se.data.GetField("type").str;
				if (type == "TOURNAMENT")
				{
					ListTournamentMatchRequest(currentTournament);
				}
				else if (type == "FRIENDLY")
				{
					ListActiveMatchesRequest();
				}
    		}
    	}
    }
	
	/// <summary>
	/// Codes are compared with QuizCounting member names; the respin countdown is passed as an
	/// integer.
	/// </summary>
	private void countDownResponse(SocketIOEvent se)
	{
		if (se.data.HasField("code"))
    	{
    		string code = se.data.GetField("code").str;
    		
    		if (code == HTQuiz.QuizCounting.SECONDCHANCE.ToString())
    		{
    			Quiz.TimeAllowedSecondChance = getJsonObjectString(se.data, "time");
    			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.countdown_secondchance, Quiz)); 
    		}
    		else if (code == HTQuiz.QuizCounting.QUESTION.ToString())
    		{
    			Quiz.TimeAllowed = getJsonObjectString(se.data, "time");
    			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.countdown, Quiz)); 
    		}
    		else if (code == HTQuiz.QuizCounting.RESPIN.ToString())
    		{
    			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.respin_countdown, (int)se.data.GetField("time").f));
    		}
    	}
	}
	
	/// <summary>
	/// When nextupdate is present its number goes with the event; otherwise the event carries no
	/// data.
	/// </summary>
	private void createMatchFailResponse(SocketIOEvent se)
	{
		if (se.data.HasField("nextupdate"))
		{
			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.create_match_fail, se.data.GetField("nextupdate").f));
		}
		else
		{
			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.create_match_fail));
		}
	}
	
	/// <summary>
	/// Raises the failure event only when nextupdate is present; exceptions while reading the reply
	/// are logged here instead of reaching onResponse.
	/// </summary>
	private void acceptMatchFailResponse(SocketIOEvent se)
	{
		try
		{
			if (se.data.HasField("nextupdate"))
			{
				MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.accept_match_fail, se.data.GetField("nextupdate").f));
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.Log("MatchModel Exception: "+e.Message);
		}
	}
	
	private void createMatchSuccessResponse(SocketIOEvent se)
	{
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.create_match_success));
	}
	
	/// <summary>
	/// The tournaments field is rebuilt entry by entry while parsing.
	/// </summary>
	private void tournamentListResponse(SocketIOEvent se)
	{
		List<JSONObject> js = se.data.GetField("list").list;
		
		tournaments = new HTTournament[js.Count];
		
		for (int i = 0; i < js.Count; i++)
		{
			tournaments[i] = getTournametDetail(js[i]);
			
			// A zero countdown on a tournament that is neither ENDED nor NO_SEASON makes the whole
			// list be requested again, and this reply is dropped without updating user or raising
			// an event.
			if (tournaments[i].CountDown.HoursToSeconds() == 0 && tournaments[i].Status != HTTournament.TournamentStatusType.ENDED && tournaments[i].Status != HTTournament.TournamentStatusType.NO_SEASON)
			{
				ListTournamentRequest();
				return;
			}
		}

		// user.Tournaments is set only when the whole list parsed without a re-request.
		user.Tournaments = tournaments;
		
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.tournament_list, tournaments));
	}

	/// <summary>
	/// Uses the cached tournament with currentTournament's ID when a list is loaded, else
	/// currentTournament itself; the detail is written into that object, so the cached list entry
	/// changes too.
	/// </summary>
	private void tournamentDetailResponse(SocketIOEvent se)
	{
		HTTournament tournament;
		if (tournaments == null)
		{
			tournament = currentTournament;
		}
		else
		{
			tournament = Array.Find(tournaments, t => t.TournamentID == currentTournament.TournamentID);
		}
		
		// If the ID is not in the cached list, currentTournament stays as it was.
		if(tournament != null)
		{
			JSONObject detail = se.data.GetField("detail");
			currentTournament = getTournametDetail(detail, tournament);
		}
		
		// Only detail requests raise tournament_detail; a LIST_TOURNAMENT call gets its matches
		// through tournament_match_list.
		if (currentTournament.RequestType == HTTournament.RequestTypes.GET_DETAIL)
		{
			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.tournament_detail, tournament));
		}
	}
	
	/// <summary>
	/// Fills a new tournament or updates the one passed in; optional fields are set only when
	/// present, so old values survive on an update.
	/// </summary>
	private HTTournament getTournametDetail(JSONObject data, HTTournament tournament = null)
	{
		if(tournament == null)
		{
			tournament = new HTTournament();
		}
		
		if (data.HasField("id"))
		{
			tournament.TournamentID = getJSONObjectInt(data, "id");
		}
		
		tournament.Name = data.GetField("name").str;
		tournament.MinLevel = (int)data.GetField("minlevel").n;
		tournament.Fee = (int)data.GetField("fee").n;
		tournament.FeeUnit = HTTournament.GetFeeUnitType(data.GetField("feeunit").str);
		tournament.Status = HTTournament.GetTournamentStatusType(data.GetField("status").str);
		tournament.Joined = data.GetField("joined").n == 1;
		
		if (data.HasField("banner"))
		{
			tournament.Banner = data.GetField("banner").str;
		}
		
		if (data.HasField("rules"))
		{
			tournament.Rules = data.GetField("rules").str;
		}
		
		if (data.HasField("rewardqty"))
		{
			tournament.RewardQty = (int)data.GetField("rewardqty").n;
		}
		
		if (data.HasField("rewardunit"))
		{
			tournament.RewardUnit = HTTournament.GetFeeUnitType(data.GetField("rewardunit").str);
		}
		
		// Values other than the four known names leave NextAction unchanged.
		if (data.HasField("nextaction"))
		{
			string nextaxtion = data.GetField("nextaction").str;
			if (nextaxtion == "ENROLMENTSTART")
			{
				tournament.NextAction = HTTournament.NextActionType.ENROLMENTSTART;
			}
			else if (nextaxtion == "ENROLMENTEND")
			{
				tournament.NextAction = HTTournament.NextActionType.ENROLMENTEND;
			}
			else if (nextaxtion == "GAMESTART")
			{
				tournament.NextAction = HTTournament.NextActionType.GAMESTART;
			}
			else if (nextaxtion == "END")
			{
				tournament.NextAction = HTTournament.NextActionType.END;
			}
		}
		
		if (data.HasField("shortdescription"))
		{
			tournament.ShortDescription = data.GetField("shortdescription").str;
			tournament.Description = tournament.ShortDescription;// no description field
		}
		
		// Example: "02:10:30:15" has four parts, so CountDown becomes "10:30:15" and NextDate
		// "02"; "00:10:30:15" gives the same CountDown and leaves NextDate unchanged; "0" becomes
		// "00:00:00"; anything else is kept as is.
		string countdown = getJsonObjectString(data, "countdown");
		if(countdown.Split(':').Length == 4)
		{
			tournament.CountDown = countdown.Substring(countdown.IndexOf(":")+1);
			if (countdown.Substring(0, 2) != "00")
			{
				tournament.NextDate = countdown.Substring(0, 2);
			}
		}
		else if (countdown == "0")
		{
			tournament.CountDown = "00:00:00";
		}
		else
		{
			tournament.CountDown = countdown;
		}
		
		if (data.HasField("rewards"))
		{
			List<JSONObject> js = data.GetField("rewards").list;
			tournament.Rewards = new TournamentReward[js.Count];
			for (int i = 0; i < js.Count; i++)
			{
				tournament.Rewards[i] = new TournamentReward(js[i].GetField("for").str, 
				                                             HTTournament.GetFeeUnitType(js[i].GetField("unit").str),
				                                             js[i].GetField("label").str,
				                                             js[i].GetField("note").str);
			}
		}
		
		if (data.HasField("champion"))
		{
			JSONObject js = data.GetField("champion");
			tournament.Champion = new HTUser(false);
			tournament.Champion.TeamName = getJsonObjectString(js, "name");
			tournament.Champion.Name = getJsonObjectString(js, "authname");// not exist
			tournament.Champion.CountryCode = getJsonObjectString(js, "country");
			tournament.Champion.ThumbnailURL = getJsonObjectString(js, "photo");
		}

		tournament.TrophyURL = getJsonObjectString(data, "trophysmall");
		tournament.ActiveMatchCount = getJSONObjectInt(data, "pendingmatches");

		return tournament;
	}
	
	/// <summary>
	/// Marks the cached tournament with the enrolled ID as joined; the tournament list must have
	/// loaded first.
	/// </summary>
	private void enrolledTournamentResponse(SocketIOEvent se)
	{
		int index = Array.FindIndex(tournaments, t=> t.TournamentID == getJSONObjectInt(se.data, "id"));
		if (index != -1)
		{
			HTTournament tournament = tournaments[index];
			tournament.Joined = true;
			MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.enrolled_tournament, tournament));
		}
	}
	
	
	/// <summary>
	/// Each entry becomes a match holding only its game record, host flag, type and optional
	/// tournament name.
	/// </summary>
	private void pastMatchListResponse(SocketIOEvent se)
	{
		List<HTMatch> matches = new List<HTMatch>();
		List<JSONObject> js = se.data.GetField("list").list;
		
		for (int i = 0; i < js.Count; i++)
		{
			HTMatch match = new HTMatch();
			match.GameRecord = getGameRecord(js[i]);
			
			match.IsHost = js[i].GetField("is_host").f == 1;
			
			// Types other than FRIENDLY or TOURNAMENT leave the match type at its default.
			if (js[i].GetField("matchtype").str == "FRIENDLY")
			{
				match.Type = HTMatch.MatchType.FRIENDLY;
			}
			else if (js[i].GetField("matchtype").str == "TOURNAMENT")
			{
				match.Type = HTMatch.MatchType.TOURNAMENT;
			}
			
			if (js[i].HasField("name"))
			{
				match.TournamentName = js[i].GetField("name").str;
			}

			matches.Add(match);
		}
        MatchesEventHandler(this, new ModelMatchesEventArgs(MatchResponse.past_match_list, matches, opponent));
	}

	/// <summary>
	/// The result is attached to friendlyMatch and raised as match_result, the same event the
	/// finished result uses.
	/// </summary>
	private void unfinishedMatchResultResponse(SocketIOEvent se)
	{
		HTMatch match = friendlyMatch;
		match.GameRecord = getGameRecord(se.data);
		
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.match_result, match));
	}
	
	/// <summary>
	/// Reads scores and times, splits the ticker into time and text rows, and derives win, lose or
	/// draw from the two scores.
	/// </summary>
	private HTGameRecord getGameRecord(JSONObject js)
	{
		HTGameRecord gameRecord = new HTGameRecord();
		
		gameRecord.UserScore = getJSONObjectInt(js, "user_score");
		gameRecord.OpponentScore = getJSONObjectInt(js, "opponent_score");
		gameRecord.Started = js.GetField("started").str;

		if (js.HasField("ended"))
		{
			gameRecord.Ended = js.GetField("ended").str;
		}
		
		// The piece after the last caret is dropped. Example: "5 Goal^null Kickoff^" gives two
		// rows, "05:00"/"Goal" and "00:00"/"Kickoff".
		string[] tickers = js.GetField("ticker").str.Split('^');
		gameRecord.Tickers = new string[tickers.Length-1, 2];
		for (int i = 0; i < tickers.Length-1; i ++)
		{
			// A piece with no space, or one starting with a space, leaves its row empty.
			int index = tickers[i].IndexOf(" ");
			if (index > 0)
			{
				int result;
				string time;
				// A "null" prefix becomes "00:00", a whole number n becomes n as two digits
				// followed by ":00", and any other prefix is kept as written.
				if (tickers[i].Substring(0, index) == "null")
				{
					time = "00:00";
				}
				else if (int.TryParse(tickers[i].Substring(0, index), out result))
				{
					time = string.Format("{0:00}:00", result);
				}
				else
				{
					time = tickers[i].Substring(0, index);
				}
				gameRecord.Tickers[i, 0] = time;
				gameRecord.Tickers[i, 1] = tickers[i].Substring(index + 1);
			}
		}
		
		// Equal scores, including 0 to 0, count as a draw.
		if (gameRecord.UserScore > gameRecord.OpponentScore)
		{
			gameRecord.Status = HTGameRecord.GameStatus.win;
		}
		else if (gameRecord.UserScore < gameRecord.OpponentScore)
		{
			gameRecord.Status = HTGameRecord.GameStatus.lose;
		}
		else
		{
			gameRecord.Status = HTGameRecord.GameStatus.draw;
		}
		
		return gameRecord;
	}
	
	/// <summary>
	/// Same as the unfinished result path: the record goes onto friendlyMatch, so
	/// AcknowledgeMatchEndRequest or the open game must have set it.
	/// </summary>
	private void matchResultResponse(SocketIOEvent se)
	{
		HTMatch match = friendlyMatch;
		match.GameRecord = getGameRecord(se.data);

		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.match_result, match));
	}
	
	/// <summary>
	/// Writes the top scoreboards and the user's own row into currentTournament before raising
	/// leaguetable.
	/// </summary>
	private void leagueTableResponse(SocketIOEvent se)
	{
		List<JSONObject> otherPlayers = se.data.GetField("top").list;
		
		currentTournament.OtherScoreboards = new LeagueScoreboard[otherPlayers.Count];
		for (int i = 0; i < otherPlayers.Count; i++)
		{
			currentTournament.OtherScoreboards[i] = getLeagueScoreBoard(otherPlayers[i]);
		}
		
		currentTournament.PersonalScoreboard = getLeagueScoreBoard(se.data.GetField("user"));
		// The user's row shows the local team name and photo instead of the ones in the reply.
		currentTournament.PersonalScoreboard.TeamName = user.TeamName;
		currentTournament.PersonalScoreboard.ThumbnailUrl = user.ThumbnailURL;
		
		// ENDED gives the past title and any other category the current one; without the field the
		// previous title is kept.
		if (se.data.HasField("category"))
		{
			if (se.data.GetField("category").str == "ENDED")
			{
				currentTournament.LeagueTableTitle = "PAST STANDINGS";
			}
			else
			{
				currentTournament.LeagueTableTitle = "CURRENT STANDINGS";
			}
		}
		
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.leaguetable, currentTournament));  
	}
	
	/// <summary>
	/// Every column is kept as a string, including rank and points.
	/// </summary>
	private LeagueScoreboard getLeagueScoreBoard(JSONObject js)
	{
		return new LeagueScoreboard()
		{
			TeamName = getJsonObjectString(js, "name"),
			ThumbnailUrl = getJsonObjectString(js, "photo"),
			Placement = getJsonObjectString(js, "rank"),
			GamePlayed = getJsonObjectString(js, "played"),
			GameWin =getJsonObjectString(js, "won"),
			GameDraw = getJsonObjectString(js, "draw"),
			GameLose = getJsonObjectString(js, "lost"),
			GameFor = getJsonObjectString(js, "goalscored"),
			GoalDifference = getJsonObjectString(js, "goaldifference"),
			Points = getJsonObjectString(js, "point")
		};
	}
	
	/// <summary>
	/// A notification carrying an opponent is raised with a match holding that opponent. Without an
	/// opponent, only ACHIEVEMENT_UNLOCKED is stored and raised; other codes are dropped. Unknown
	/// codes or missing fields are logged.
	/// </summary>
	private void notificationResponse(SocketIOEvent se)
	{
		try
		{
			Notification notiType = (Notification)Enum.Parse(typeof(Notification), se.data.GetField("code").str);
			
			if (se.data.GetField("params").HasField("opponent"))
			{
				HTMatch match = new HTMatch();
				match.Opponent = new HTUser(se.data.GetField("params").GetField("opponent").str);
				MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.notification, notiType, match));
			}
			else if (notiType == Notification.ACHIEVEMENT_UNLOCKED)
			{
				NotificationList.Add(notiType);
				MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.notification, notiType));
			}
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log("notificationResponse failure, "+e.StackTrace);
		}
	}
	
	/// <summary>
	/// Carries no data; listeners decide what to reload.
	/// </summary>
	private void refreshListReponse(SocketIOEvent se)
	{
		MatchModelEventHandler(this, new MatchModelEventArgs(MatchResponse.refresh_list));
	}
	
	/// <summary>
	/// The three counts replace the user's values and are announced through UserEventHandler with
	/// the user object.
	/// </summary>
	private void matchCountResponse(SocketIOEvent se)
	{
		user.ActiveCount = getJSONObjectInt(se.data, "active");
		user.PendingCount = getJSONObjectInt(se.data, "pending");
		user.TournamentCount = getJSONObjectInt(se.data, "tournament");
		
		UserEventHandler(this, new UserEventArgs(user));
	}
	#endregion
	#endregion
}
