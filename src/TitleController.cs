using UnityEngine;
using System;

public class TitleController : MonoBehaviour
{
	
	
	public GameObject titleController;
	public GameObject loadingController;
	public enum Version
	{
		iPhone_Free,
		iPhone_Full,
		iPad_Free,
		iPad_Full,
		Android_vLite,
		Android_vFull,
		Android_Free,
		Android_Full,
		Android_bFree,
		Android_bFull,
		Amazon_Free = 16,
		Amazon_Full = 17
	}
	
	private bool canMakePayments;
	
	public int currentPlayerIndex = -1;
	public int previousPlayerIndex = -1;
	public SpriteText[] PlayerSlotList;

    public ShowHide[] playerHighlights;
	
	public SpriteText CurrentPlayer;
	public string CurrentPlayerAlias;
	private string gamecenter_CurrentUser;
	
	public ShowHide playerSelectScreen;
	public ShowHide ratingButton;
	public ShowHide upgradeButton;
	
	public ShowHide upgradeScreen;
	public int upgradeDone = 0;
	
	public int nagDone = 0;
	
	public ShowHide splashButtonA;
	public ShowHide splashButtonB;
	public ShowHide splashButtonC;
	public ShowHide splashButtonD;
	public int splashDone = 0;

    public Version GameVersion;

	public ShowHide cheatX;
	public int cheatMode;
	public ShowHide levelSelectButton;

	public int firstRunNoUser = 0;
	public SpriteTextlLocalized ProfileCreate;
	public ShowHide OpenFeintButton;
	
	private string newPlayerInputText;
	
	private iPhoneKeyboard keyboard;
	private bool keyboardOpen = false;
	private bool bFirstLaunch = false;
    public string curUDID;

    void OnEnable() 
	{
		Debug.Log("Registering all events for the IAB purchase");
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent 	+= purchaseSucceededEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
    }
   
   void OnDisable() 
	{
		Debug.Log("disabling all events for IAB purchase");
        IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
        IABAndroidManager.purchaseSucceededEvent 	-= purchaseSucceededEvent;
        IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
    }
	
	void Start()
	{

        if (GameVersion == Version.Android_Free)
        {
            PlayerPrefs.SetInt("gameversion", 4);
            turnOniAds();
        }
        else if (GameVersion == Version.Android_Full)
        {
            PlayerPrefs.SetInt("gameversion", 5);
        }

        else if (GameVersion == Version.Android_vLite)
        {
            PlayerPrefs.SetInt("gameversion", 6);
            turnOniAds();
        }
        else if (GameVersion == Version.Android_vFull)
        {
            PlayerPrefs.SetInt("gameversion", 7);
        }

        else if (GameVersion == Version.Android_bFree)
        {
            PlayerPrefs.SetInt("gameversion", 8);
            turnOniAds();
        }
        else if (GameVersion == Version.Android_bFull)
        {
            PlayerPrefs.SetInt("gameversion", 9);
        }
        else if (GameVersion == Version.Amazon_Free)
        {
            PlayerPrefs.SetInt("gameversion", 10);
            turnOniAds();
        }
        else if (GameVersion == Version.Amazon_Full)
        {
            PlayerPrefs.SetInt("gameversion", 11);
        }


        if (Application.isEditor)
        {
            curUDID = "dfgljk2rf0rrfjda143e";
        }
        else
        {
            curUDID = SystemInfo.deviceUniqueIdentifier;
        }

		int modeAlertTest = PlayerPrefs.GetInt("modeChangeAlert");
		Debug.Log("Current Alert Mode"+modeAlertTest);
		#if UNITY_ANDROID
		populatePlayerList();
		if(PlayerPrefs.GetInt("lorvozaNagDone", 0) == 1){
			nagDone = 1;
		} else {
			nagDone = 0;
		}
		
		if(PlayerPrefs.GetInt("lorvozaSplashDone", 0) != 1)
		{
			LORVOZA.ReportEvent("Newsletter Main-Menu Button Impression");
		}
		
		if(PlayerPrefs.GetInt("lorvozaSplashDone", 0) == 1){
			splashDone = 1;
		} else {
			splashDone = 0;
		}
		
        if (GameVersion == Version.iPhone_Free)
        {
            Debug.Log("Iphone Freemium");
            PlayerPrefs.SetInt("gameversion", 0);
        }
        else if (GameVersion == Version.iPhone_Full)
        {
            Debug.Log("Iphone FULL");
            PlayerPrefs.SetInt("gameversion", 1);
        }
        else if (GameVersion == Version.iPad_Free)
        {
            Debug.Log("iPad Freemium");
            PlayerPrefs.SetInt("gameversion", 2);
        }

        else if (GameVersion == Version.iPad_Full)
        {
            Debug.Log("iPad Full");
            PlayerPrefs.SetInt("gameversion", 3);
        }

        else if (GameVersion == Version.Android_Free)
        {
            PlayerPrefs.SetInt("gameversion", 4);
        }
        else if (GameVersion == Version.Android_Full)
        {
            PlayerPrefs.SetInt("gameversion", 5);
        }

        else if (GameVersion == Version.Android_vLite)
        {
            PlayerPrefs.SetInt("gameversion", 6);
        }
        else if (GameVersion == Version.Android_vFull)
        {
            PlayerPrefs.SetInt("gameversion", 7);
        }

        else if (GameVersion == Version.Android_bFree)
        {
            PlayerPrefs.SetInt("gameversion", 8);
        }
        else if (GameVersion == Version.Android_bFull)
        {
            PlayerPrefs.SetInt("gameversion", 9);
        }
		
		if(PlayerPrefs.GetInt("gameversion")==1 || PlayerPrefs.GetInt("gameversion")==3 || PlayerPrefs.GetInt("gameversion")==5 || PlayerPrefs.GetInt("gameversion")==7 || PlayerPrefs.GetInt("gameversion")==9 || PlayerPrefs.GetInt("gameversion")==11)
		{
			
			upgradeButton.Hide();
			GameSave.FreemiumEnabled = false;
			PlayerPrefs.SetInt("gamepurchased", 1);
			checkUpgradeStatus();
		
		}
		

        if (PlayerPrefs.GetInt("BeatGame", 0) == 1)
        {
            GameSave.instance.PlayerGameCount++;
            PlayerPrefs.SetInt("BeatGame", 0);
        }
		
		if(!PlayerPrefs.HasKey("firstLaunch"))
		{


			Debug.Log("Checking for previous purchase");
			
			if(PlayerPrefs.GetInt("gameversion") == 4) 
			{
				Debug.Log("**************Running GOOGLE Marketplace Test Restore******************");
				string tempKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
				IABAndroid.init(tempKey);
			}


			PlayerPrefs.SetInt("firstLaunch", 1);
			Debug.Log("Firstlaunch complete");
			bFirstLaunch = true;
		}
		
		
		//initilize OpenFeint
		startOpenFeint();

		#endif

    }
	
	public void startOpenFeint()
	{

		if(GameVersion!=Version.Android_vLite) //Lite version should not have OFeint
		{
			
			OpenFeintButton.Show();
			if(!OpenFeint.isInitialized())
			{
				OpenFeint.Init();
			}

		}
		

	}
	public void TestRestore()
	{
		IABAndroid.restoreTransactions();
	}
	
	
	public void checkUpgradeStatus()
	{
		
		GameObject rotationControllerObject = GameObject.Find("rotationController");
		if(rotationControllerObject!=null)
		{
			GamePlayOrienter manager = rotationControllerObject.GetComponent<GamePlayOrienter>();
		}
		
		Debug.Log("************************ NAWP : Application is unlocked ************************");
		upgradeDone = 1;
		upgradeButton.Hide();
		upgradeScreen.Hide();
		Debug.Log("************************ NAWP : Application is unlocked ************************");
		turnOffiAds();
		GameSave.FreemiumEnabled = false;
		PlayerPrefs.SetInt("gamepurchased", 1);
		Debug.Log("Freemium now turned off");
		
	}
	

    void OnApplicationPause(bool pause)
    {

        if (pause)
        {
			Debug.Log("We're pausing");
        }
    }
	
	

	
	void Awake()
	{

		#if UNITY_ANDROID
        EtceteraAndroid.hideProgressDialog();
		

		
		
		if(!GameSave.FreemiumEnabled || PlayerPrefs.GetInt("gamepurchased")==1)
		{
			upgradeDone = 1;
		}

		checkUpgradeStatus();
		
		titleController.GetComponent<ShowHide>().Show();
		
		if(PlayerPrefs.GetInt("cheats_on") == 1)
		{
			cheatX.Show();
			levelSelectButton.Show();
			cheatMode = 1;
		}
		
		if(PlayerPrefs.GetInt("lorvozaSplashDone", 0) == 1){
			splashButtonA.Hide();
			splashButtonB.Hide();
			splashButtonC.Hide();
			splashButtonD.Hide();
		}
		
		
		populatePlayerList();
		
		#endif
	}
	
	
	
	void Update()

    {
		if (keyboardOpen) {
			if (keyboard.text.Length > 10) {
				keyboard.text = keyboard.text.Substring (0, 10);
			}
			if ((keyboard.done && keyboard.text != string.Empty && keyboard.text != null) || Application.isEditor) {
				if (Application.isEditor) {
					newPlayerInputText = "EditorPlayer";
				} else {
					newPlayerInputText = keyboard.text;
				}
				GameSave.instance.AddPlayer (newPlayerInputText, true);
				populatePlayerList ();
				Debug.Log ("adding player " + newPlayerInputText + " and not setting to default");
				keyboardOpen = false;
			}
		}	
		
		startOpenFeint();
    }
	
	void cheaters() {
		if(PlayerPrefs.GetInt("cheats_on") == 1) {
			PlayerPrefs.SetInt("cheats_on", 0);
			cheatMode = 0;
			cheatX.Hide();
			levelSelectButton.Hide();
		}
		else {
			PlayerPrefs.SetInt("cheats_on", 1);
			cheatMode = 1;
			cheatX.Show();
			levelSelectButton.Show();
		}
	}

	public void tellAFriend()
	{
		GameObject strings_TellAFriendObject = GameObject.Find("Strings_TellAFriend");
		SpriteTextlLocalized getStrings_TellAFriend = strings_TellAFriendObject.GetComponent<SpriteTextlLocalized>();

		GameObject strings_GameTitleObject = GameObject.Find("Strings_GameTitle");
		SpriteTextlLocalized getStrings_GameTitle = strings_GameTitleObject.GetComponent<SpriteTextlLocalized>();

		if(Utils.IsGerman()) {
			EtceteraAndroid.showEmailComposer(string.Empty, getStrings_GameTitle.de, getStrings_TellAFriend.de, true);
		}
		else if(Utils.IsFrench()) {
			EtceteraAndroid.showEmailComposer(string.Empty, getStrings_GameTitle.fr, getStrings_TellAFriend.fr, true);
		}
		else {
			EtceteraAndroid.showEmailComposer(string.Empty, getStrings_GameTitle.en, getStrings_TellAFriend.en, true);
		}
	}
	
	void onNormalClick()
	{

		if(PlayerPrefs.GetInt("modeChangeAlert", 0) == 0 || PlayerPrefs.GetInt("modeChangeAlert", 0) == 1 || PlayerPrefs.GetInt("modeChangeAlert", 0) == 4)
		{
			if(GameSave.GamePlayMode == PlayMode.Normal)
			{
				PlayerPrefs.SetInt("modeChangeAlert", 1);
			}
			
			if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez créer un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
			{
				playerSelectScreen.Show();
				firstRunNoUser = 1;
			}
			else
			{
				titleController.GetComponent<ShowHide>().Hide();
				loadingController.GetComponent<ShowHide>().Show();
				GameSave.GamePlayMode = PlayMode.Normal;
				turnOffiAds();
			}
		}
		else
		{
			GameplayChangeNotify();
			
			PlayerPrefs.SetInt("modeChangeAlert", 4);
			
			if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez créer un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
			{
				playerSelectScreen.Show();
				firstRunNoUser = 1;
			}
			else
			{
				titleController.GetComponent<ShowHide>().Hide();
				loadingController.GetComponent<ShowHide>().Show();
				GameSave.GamePlayMode = PlayMode.Normal;
				turnOffiAds();
			}
		}
		
	}
	
	void onTimedClick()
	{

	
		if(upgradeDone == 1)
		{
			
			if(PlayerPrefs.GetInt("modeChangeAlert", 0) == 0 || PlayerPrefs.GetInt("modeChangeAlert", 0) == 2 || PlayerPrefs.GetInt("modeChangeAlert", 0) == 4)
			{
								
				if(GameSave.GamePlayMode == PlayMode.TimeMode)
				{
					PlayerPrefs.SetInt("modeChangeAlert", 2);
				}
				
				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez créer un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show();
					firstRunNoUser = 2;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide();
					loadingController.GetComponent<ShowHide>().Show();
					GameSave.GamePlayMode = PlayMode.TimeMode;
					turnOffiAds();
				}
			}
			else
			{
				if(Utils.IsGerman()) {
					EtceteraAndroid.showAlert("Spielmodus geändert.", "Änderst Du den Spielmodus, wird ein neuer Speicherpunkt für Dein Profil angelegt, damit Du den Modus stets ändern kannst, ohne Deine Spielfortschritt zu verlieren.", "OK");
				}
				else if(Utils.IsFrench()) {
					EtceteraAndroid.showAlert("Jouabilité modifiée", "Modifier la jouabilité vous permet de créer une nouvelle sauvegarde de votre partie et de passer d'un mode de jeu à l'autre sans perdre votre progression.", "OK");
				}
				else {
					EtceteraAndroid.showAlert("Gameplay Mode Changed", "Changing game modes creates a new save for your profile so you can switch between modes at any time without losing your progress", "OK");
				}

				PlayerPrefs.SetInt("modeChangeAlert", 4);
				
				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez créer un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show();
					firstRunNoUser = 2;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide();
					loadingController.GetComponent<ShowHide>().Show();
					GameSave.GamePlayMode = PlayMode.TimeMode;
					turnOffiAds();
				}
			}
			
		}
		else
		{
			upgradeScreen.Show();
			turnOffiAds();
		}
		
	}
	
	void onHardClick()
	{

	
		if(upgradeDone == 1)
		{
			
			if(PlayerPrefs.GetInt("modeChangeAlert", 0) == 0 || PlayerPrefs.GetInt("modeChangeAlert", 0) == 3 || PlayerPrefs.GetInt("modeChangeAlert", 0) == 4)
			{
								
				if(GameSave.GamePlayMode == PlayMode.HardMode)
				{
					PlayerPrefs.SetInt("modeChangeAlert", 3);
				}
				
				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez créer un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show();
					firstRunNoUser = 3;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide();
					loadingController.GetComponent<ShowHide>().Show();
					GameSave.GamePlayMode = PlayMode.HardMode;
					turnOffiAds();
				}
			}
			else
			{
				if(Utils.IsGerman()) {
					EtceteraAndroid.showAlert("Spielmodus geändert.", "Änderst Du den Spielmodus, wird ein neuer Speicherpunkt für Dein Profil angelegt, damit Du den Modus stets ändern kannst, ohne Deine Spielfortschritt zu verlieren.", "OK");
				}
				else if(Utils.IsFrench()) {
					EtceteraAndroid.showAlert("Jouabilité modifiée", "Modifier la jouabilité vous permet de créer une nouvelle sauvegarde de votre partie et de passer d'un mode de jeu à l'autre sans perdre votre progression.", "OK");
				}
				else {
					EtceteraAndroid.showAlert("Gameplay Mode Changed", "Changing game modes creates a new save for your profile so you can switch between modes at any time without losing your progress", "OK");
				}
				
				PlayerPrefs.SetInt("modeChangeAlert", 4);

				if(CurrentPlayer.Text == "Please create a profile" || CurrentPlayer.Text == "Veuillez créer un profil" || CurrentPlayer.Text == "Lege ein neues Profil an")
				{
					playerSelectScreen.Show();
					firstRunNoUser = 3;
				}
				else
				{
					titleController.GetComponent<ShowHide>().Hide();
					loadingController.GetComponent<ShowHide>().Show();
					GameSave.GamePlayMode = PlayMode.HardMode;
					turnOffiAds();
				}
			}
			
		}
		else
		{
			upgradeScreen.Show();
			turnOffiAds();
			turnOffiAds();
		}
		
	}
	
	

	public void GameplayChangeNotify()
	{
		if(Utils.IsGerman()) {
			EtceteraAndroid.showAlert("Spielmodus geändert.", "Änderst Du den Spielmodus, wird ein neuer Speicherpunkt für Dein Profil angelegt, damit Du den Modus stets ändern kannst, ohne Deine Spielfortschritt zu verlieren.", "OK");
		}
		else if(Utils.IsFrench()) {
			EtceteraAndroid.showAlert("Jouabilité modifiée", "Modifier la jouabilité vous permet de créer une nouvelle sauvegarde de votre partie et de passer d'un mode de jeu à l'autre sans perdre votre progression.", "OK");
		}
		else {
			EtceteraAndroid.showAlert("Gameplay Mode Changed", "Changing game modes creates a new save for your profile so you can switch between modes at any time without losing your progress", "OK");
		}
	}
	
	public void titleAchieve()
	{
		
	}
	
	public void newPlayer()
	{
		var playerList = GameSave.instance.GetPlayers();
		int numPlayers = playerList.Count;	
		if(numPlayers >= 7) {
			if(Utils.IsGerman()) {
				EtceteraAndroid.showAlert("Profilgrenze", "Es sind nur 7 Profile zugelassen. Bitte verwende ein bestehendes Profil oder lösche eins.", "OK");
			}
			else if(Utils.IsFrench()) {
				EtceteraAndroid.showAlert("Limite de profils excédée", "Le nombre maximal de profils a été atteint. Supprimez un profil ou utilisez un des profils préexistants.", "OK");
			}
			else {
				EtceteraAndroid.showAlert("Profile Limit", "Only 7 profiles are allowed. Please use or delete an existing profile.", "OK");
			}
			return;
		}
		
		PlayerPrefs.SetInt("modeChangeAlert", 0);
		
		keyboard = iPhoneKeyboard.Open(newPlayerInputText,	iPhoneKeyboardType.ASCIICapable, false);
		keyboardOpen = true;
	}

	
	public void removePlayer()
	{
		var playerList = GameSave.instance.GetPlayers ();
		if ( currentPlayerIndex == -1 || currentPlayerIndex >= playerList.Count ) {
			return;
		}
		string playerGUID = playerList [currentPlayerIndex].playerGUID;
		GameSave.instance.RemovePlayer (playerGUID);

		playerHighlights [currentPlayerIndex].Hide ();
		currentPlayerIndex = -1;

		playerList = GameSave.instance.GetPlayers ();

		if (playerList.Count > 0) {
			currentPlayerIndex = playerList.Count - 1;
			GameSave.instance.SetCurrentPlayer (playerList [currentPlayerIndex].playerGUID);
		}


		populatePlayerList ();



		if(CurrentPlayer.Text == "_Default")
		{
			if(Utils.IsGerman()) {
				CurrentPlayer.Text = ProfileCreate.de;
			}
			else if(Utils.IsFrench()) {
				CurrentPlayer.Text = ProfileCreate.fr;
			}
			else {
				CurrentPlayer.Text = ProfileCreate.en;
			}
		}
	}

	public void playerOK()
	{

			if(firstRunNoUser == 1)
			{
				onNormalClick();
				Debug.Log("Running back to normal mode");
				firstRunNoUser = 0;
			}
			if(firstRunNoUser == 2)
			{
				onTimedClick();
				Debug.Log("Running back to timed mode");
				firstRunNoUser = 0;
			}
			if(firstRunNoUser == 3)
			{
				onHardClick();
				firstRunNoUser = 0;
			}
			
			
			var playerList = GameSave.instance.GetPlayers();
			if(currentPlayerIndex == -1 || currentPlayerIndex >= playerList.Count)
			{
				return;
			}
			string playerGUID = playerList[currentPlayerIndex].playerGUID;
			
			GameSave.instance.SetCurrentPlayer(playerGUID);
			playerHighlights[currentPlayerIndex].Hide();
			
			currentPlayerIndex = -1;
			
			
			populatePlayerList();
			
	
			if(CurrentPlayer.Text != string.Empty)
			{
			
            Debug.Log("Resetting all user prefs from previous user");
            
            if(nagDone == 1){
				PlayerPrefs.SetInt("lorvozaNagDone", 1);
			}
			
			if(splashDone == 1){
				PlayerPrefs.SetInt("lorvozaSplashDone", 1);
			}
            if(GameVersion == Version.iPad_Full || GameVersion == Version.iPhone_Full)
            {
                GameSave.FreemiumEnabled = false;
                PlayerPrefs.SetInt("gamepurchased", 1);
            }
        }
	}	
	
	
	public void populatePlayerList()
	{
		var playerList = GameSave.instance.GetPlayers();
		int numPlayers = playerList.Count;
		Debug.Log("Current Player Count is "+numPlayers);
		for( int i = 0; i < PlayerSlotList.Length; ++i )
		{
			if(i >= numPlayers) {
				PlayerSlotList[i].Text = string.Empty;
			}
			else {			
				PlayerSlotList[i].Text = playerList[i].playerName;
			}
		}
		
		CurrentPlayer.Text = GameSave.instance.PlayerName;
		
	
	
		
		
		checkUpgradeStatus();
		
		if(CurrentPlayer.Text == "Please create a profile"	|| CurrentPlayer.Text == "_Default")
		{
			if(Utils.IsGerman()) {
				CurrentPlayer.Text = ProfileCreate.de;
			}
			else if(Utils.IsFrench()) {
				CurrentPlayer.Text = ProfileCreate.fr;
			}
			else {
				CurrentPlayer.Text = ProfileCreate.en;
			}
		}
	}
	
	public void changeSlot(int i)
	{
		if(currentPlayerIndex != -1) {
			// hide last one;
			playerHighlights[currentPlayerIndex].Hide();
		}
		currentPlayerIndex = i;
		playerHighlights [currentPlayerIndex].Show ();
		if(PlayerSlotList[i].Text == string.Empty) {
			keyboard = iPhoneKeyboard.Open(newPlayerInputText);
			keyboardOpen = true;
		}		
	}
	
	public void slot00Active()
	{

		changeSlot(0);	
	}	
	public void slot01Active()
	{
		changeSlot(1);
	}
	public void slot02Active()
	{
		changeSlot(2);
	}
	public void slot03Active()
	{
		changeSlot(3);
	}
	public void slot04Active()
	{
		changeSlot(4);
	}
	public void slot05Active()
	{
		changeSlot(5);
	}
	public void slot06Active()
	{
		changeSlot(6);
	}
	
	
	public void getActiveGCPlayer()
	{
				
	}
	
	public void purchaseFullGame()
	{
		
		if(Application.isEditor)
		{
			GameSave.FreemiumEnabled = false;
			PlayerPrefs.SetInt("gamepurchased", 1);
			checkUpgradeStatus();
			
		}

		string tempKey;
		
		if(PlayerPrefs.GetInt("gameversion") == 4) { //Google Android

			Debug.Log("**************Running GOOGLE Marketplace Test Purchase******************");

			tempKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			
			IABAndroid.init(tempKey);
		}

		if(PlayerPrefs.GetInt("gameversion") == 6) { //VZW Android
			
			Debug.Log("**************Running VCast MarketPlace******************");
			VCast.Show();
		}
		if(PlayerPrefs.GetInt("gameversion") == 8) { //Boost Android
			
			Debug.Log("*****************************Running Billing Revolution purchase system*****************************");
            BillingRevolution.Show("billingRevoController", "BillingRevolutionCallback");
		}
		if(PlayerPrefs.GetInt("gameversion") == 10) { //Amazon America

			Amazon.Show();
			
		}

		GameObject UpsellWindowObject = GameObject.Find("Upsell");
		ShowHide UpsellWindow = UpsellWindowObject.GetComponent<ShowHide>();
		UpsellWindow.Hide();
	}
	

	
	public void purchaseCHEAT()
	{
		string tempKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		IABAndroid.init(tempKey);
		bFirstLaunch = true;
	}

	#region Billing Events
	void billingSupportedEvent(bool isSupported)
	{
		Debug.Log("**************** " + isSupported);
		if(bFirstLaunch)
		{
			Debug.Log("*************** Checking for Previous Purchase *********************");
			IABAndroid.restoreTransactions();
			bFirstLaunch = false;
		}
		else
		{
			Debug.Log("*************** Initiating a NEW Purchase *********************");
			IABAndroid.purchaseProduct("nawp_fullversion_unlock");
		}

    }
	
	public void purchaseSucceededEvent(string productId)
	{
		Debug.Log("billingSucceededEvent" + productId);
		GameSave.FreemiumEnabled = false;
		PlayerPrefs.SetInt("gamepurchased", 1);
		string currentLevel = Application.loadedLevelName;
		
		
		checkUpgradeStatus();
		IABAndroid.stopBillingService();
	}
	
	public void transactionsRestoredEvent()
	{
		Debug.Log("Transaction Restore Attempted. If successful the application will have unlocked.");
	}
	public void onCancelled(string error)
	{
		Debug.Log("User cancelled transaction");
		
		if(Utils.IsGerman()) //Purchase Cancelled!
		{
			EtceteraAndroid.showAlert("Kauf abgebrochen", error, "OK");
		}
		else if(Utils.IsFrench()) //Purchase Cancelled!
		{
			EtceteraAndroid.showAlert("Annulation de la transaction", error, "OK");
		}
		else //Purchase Cancelled!
		{
			EtceteraAndroid.showAlert("Purchase Cancelled", error, "OK");
		}
	}
	
	public void transactionRestoreFailedEvent(string error)
	{
		Debug.Log("Restored failed");
	}
	
	#endregion

	public void gameCenter()
	{
	}
	
	
	public void lorvozaFeedback()
	{
	}
	
	
	public void lorvozaShowSupport()
	{

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                LORVOZA.ReportEvent("Support Activated");
                if (GameVersion == Version.Android_vFull || GameVersion == Version.Android_vLite)
                {
                    if (Utils.IsGerman())
                    {
                        EtceteraAndroid.showEmailComposer("vzwandroid.email@support.example", "Support", string.Empty, true);
                    }
                    else if (Utils.IsFrench())
                    {
                        EtceteraAndroid.showEmailComposer("vzwandroid.email@support.example", "Assistance Technique", string.Empty, true);
                    }
                    else
                    {
                        EtceteraAndroid.showWebView(string.Empty, "http://www.support.example/help/index.html?rn=1817");
                    }
                }
                else if(GameVersion == Version.Amazon_Free || GameVersion == Version.Amazon_Full)
                {
                    EtceteraAndroid.showWebView(string.Empty, "http://www.support.example/help/index.html?rn=1873");
                
                }
                else
                {
                    if (Utils.IsGerman())
                    {
                        EtceteraAndroid.showWebView(string.Empty, "http://www.support.example/help/index.html?rn=1814");
                    }
                    else if (Utils.IsFrench())
                    {
                        EtceteraAndroid.showWebView(string.Empty, "http://www.support.example/help/index.html?rn=1813");
                    }
                    else
                    {
                        EtceteraAndroid.showWebView(string.Empty, "http://www.support.example/help/index.html?rn=1801");
                    }
                }


            }
            else
            {
                Debug.Log("There's no internet");
                if (Utils.IsGerman())
                {
                    EtceteraAndroid.showAlert("Nicht verbunden", "Dein Gerät ist derzeit nicht verbunden. Bitte überprüfe die Geräteeinstellungen, um es zu verbinden.", "OK");
                }
                else if (Utils.IsFrench())
                {
                    EtceteraAndroid.showAlert("Pas de connexion", "Votre appareil n'est actuellement pas connecté au réseau. Veuillez vérifier vos paramètres de connexion.", "OK");
                }
                else
                {
                    EtceteraAndroid.showAlert("Not Connected", "Your device is not currently connected. Please review your device settings to connect.", "OK");
                }
            }

	}
	
	
	public void testOpenFeint()
	{
		

		OpenFeint.UnlockAchievement(1199922);
	}
	
	
	public void launchOpenFeintDash()
	{
		OpenFeint.OpenDashboard();
		Debug.Log("Launching OpenFeint");
    }
	
	public void bfgiSplash()
	{
		LORVOZA.ReportEvent("iSplash Activated");
		EtceteraAndroid.showEmailComposer(string.Empty, "iSplash Newsletter", "iSplash Newsletter text would go here. This is TEMPORARY!", true);
	}
	
	public void lorvozaRating()
	{
	}
	
	public void lorvozaMoreGames()
	{
		LORVOZA.ReportEvent("More Games Activated");

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 5)
            {
                EtceteraAndroid.showEmailComposer("vzwandroid.dgb@support.example", "More Games", "Get 2 Free Games for your PC or Mac from DalriVel. A $20 value!<br/> We'll reply to this email with the coupon codes you need to unlock your free games. <br/>By sending this email, you agree to receive a DalriVel newsletter. We respect your privacy, and will never share your information. Please read our privacy policy at http://www.support.example/company/privacy.html<br/> "+curUDID, true);
			}
			else
			{
				EtceteraAndroid.showEmailComposer("android.dgb@support.example", "More Games", "Get 2 Free Games for your PC or Mac from DalriVel. A $20 value!<br/> We'll reply to this email with the coupon codes you need to unlock your free games. <br/>By sending this email, you agree to receive a DalriVel newsletter. We respect your privacy, and will never share your information. Please read our privacy policy at http://www.support.example/company/privacy.html<br/> "+curUDID, true);
			}
        }
        else
        {
            if (Utils.IsGerman())
            {
                EtceteraAndroid.showAlert("Nicht verbunden", "Dein Gerät ist derzeit nicht verbunden. Bitte überprüfe die Geräteeinstellungen, um es zu verbinden.", "OK");
            }
            else if (Utils.IsFrench())
            {
                EtceteraAndroid.showAlert("Pas de connexion", "Votre appareil n'est actuellement pas connecté au réseau. Veuillez vérifier vos paramètres de connexion.", "OK");
            }
            else
            {
                EtceteraAndroid.showAlert("Not Connected", "Your device is not currently connected. Please review your device settings to connect.", "OK");
            }
        }





	}
	
	
	public void turnOffiAds()
	{
		LORVOZA.StopAds();
	}
	
	public void turnOniAds()
	{

	}
	
	public void showNoEmailAlert()
	{
		if(Utils.IsGerman())
		{
			EtceteraAndroid.showAlert("Keine aktiven E-Mail-Konten", "Auf dem Gerät sind derzeit keine E-Mail-Konten eingerichtet. Bitte richte ein E-Mail-Konto ein.", "OK");
		}
		else if(Utils.IsFrench())
		{
			EtceteraAndroid.showAlert("Aucun compte de messagerie actif", "Aucun compte de messagerie n'est configuré sur l'appareil. Consultez les réglages de l'appareil pour configurer un compte.", "OK");
		}
		else
		{
			EtceteraAndroid.showAlert("No Active Email Accounts", "There are currently no email account setup on the device. Please setup an account in the device settings.", "OK");
		}
		
	}
	
	public void functionNotThere()
	{
		Debug.Log("Showing rating based on platform "+PlayerPrefs.GetInt("gameversion"));

			
		if(PlayerPrefs.GetInt("gameversion") == 4) { //Google Android
		
			Debug.Log("Loading up Google Marketplace version for review");
			LORVOZA.ShowRating();
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 5) { //Google Android Full
			
			Debug.Log("Loading up Google Marketplace version for review");
			LORVOZA.ShowRating();
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 6) { //VZW Android
			
			Debug.Log("Loading up VCast marketplace for rating");
			VCast.Show();
			
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 7) { //VZW Full Android
			
			Debug.Log("Loading up VCast marketplace for rating");
			VCast.Show();
			
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 8) { //Boost Android
			
			Debug.Log("Loading up GetJar in a WebView for rating");
			EtceteraAndroid.showWebView("Rate Nightare Adventures", "http://getjar.com/mobile/233748/nightmareadventure");
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 9) { //Boost Android Full
			
			Debug.Log("Loading up GetJar in a WebView for rating");
			EtceteraAndroid.showWebView("Rate Nightare Adventures", "http://getjar.com/mobile/233748/nightmareadventure");
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 10) { //Amazon America Free
			
			Debug.Log("Loading up VCast marketplace for rating");
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 11) {
			
			Debug.Log("Loading up VCast marketplace for rating");
		}
		
		PlayerPrefs.SetInt("lorvozaNagDone", 1);

		LORVOZA.ReportEvent("Game Rated");
		OpenFeint.UnlockAchievement(1200622);
	}
}
