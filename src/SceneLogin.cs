/*
 * Drives the login screen from server configuration through resource download to sign-in. On
 * Start, GetServerInfo fetches a JSON configuration and stores the host, port, resource addresses
 * and versions in static settings, then starts the web resource download, asking the player first
 * when the network state is 2 and the cached version changed. Once a connection completes and the
 * version check passes, it logs in with saved credentials, quick-logs in by macAddress, or shows
 * the account, register and alternative login buttons. Button clicks are routed by GameObject name
 * through _objClick. Download progress arrives through SetLoadProgress and is drawn by Update.
 */
using System;
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;

public class SceneLogin : SceneBase
{
    public UILabel LabLoad;
    public UITexture TexBg;
    public UISlider SliderLoadProgress;
    public GameObject ObjVerUpdate;
    public UILabel labQuickLogin;

    public string host;
    public int port;

    public bool isSavePassword = true;

    public GameObject btn_quickLogin;
    public GameObject btn_wxLogin;
    public GameObject lbl_tips;
    /// <summary>
    /// Update animates the slider only while this is true; SetLoadProgress sets it from isLoadNet,
    /// PackOver sets it true, and Update clears it once the slider reaches 1.
    /// </summary>
    private bool downOrPack = true;
    public UILabel lbl_ver;
    public bool isQuickLogin = false;
    public GameObject objLoginByAccount;
    public GameObject objRegisterArea;
    public GameObject objLoginArea;
    /// <summary>
    /// Each entry gets _objClick and a button sound in Awake; _quickLogin hides the last entry, so
    /// the array order matters.
    /// </summary>
    public UIEventListener[] listeners;
    public UIInput[] regInputArea;
    public UIInput[] loginInputArea;
    public UISprite SprLoginType;

    /// <summary>
    /// Progress already finished before the current request is held in sliderValueTemp; Update adds
    /// wwwProcess.progress divided by totalLoadCount to it.
    /// </summary>
    int totalLoadCount;
    float sliderValueTemp = 0f;
    WWW wwwProcess = null;

    /// <summary>
    /// Every login button and the account panel start hidden; CheckVersionComplete and WXCallback
    /// decide later which ones to show.
    /// </summary>
    protected override void Awake()
    {
        labQuickLogin.text = ChineseConfig.Tips[(int)MonoTool.languageType][2];

        btn_quickLogin.SetActive(false);
        btn_wxLogin.SetActive(false);
        objLoginByAccount.SetActive(false);

        for (int i = 0; i < listeners.Length; ++i)
        {
            listeners[i].onClick = _objClick;
            Main.monoTool.AddBtnSound(listeners[i].gameObject, "Sound/ButtonDown");
        }

        base.Awake();

    }

    void _objClick(GameObject obj)
    {
        // Clicks are ignored while two or more touches are down.
        if (Input.touchCount < 2)
        {
            Main.sound.PlayBtnAudio();
            // Buttons are matched by GameObject name, so renaming a button in the scene makes its
            // case stop firing.
            switch (obj.name)
            {
                case "btn_quicklogin":
                    Debug.Log("btn_quicklogin");
                    _quickLogin(obj);
                    break;
                case "btn_wxlogin":
                    // The same button starts _wxLogin only for the CHINESE language; every other
                    // language goes to _FBLogin.
                    if (MonoTool.languageType == MonoTool.langType.CHINESE)
                    {
                        _wxLogin(obj);
                    }
                    else {
                        _FBLogin(obj);
                    }
                    break;
                case "btnRegister":
                    objRegisterArea.SetActive(true);
                    objLoginByAccount.SetActive(false);
                    btn_wxLogin.SetActive(false);
                    break;
                case "btnLogin":
                    objLoginArea.SetActive(true);
                    objLoginByAccount.SetActive(false);
                    btn_wxLogin.SetActive(false);
                    break;
                case "btnCancelRegister":
                    objRegisterArea.SetActive(false);
                    objLoginByAccount.SetActive(true);
                    btn_wxLogin.SetActive(true);
                    break;
                case "btnConfirmRegister":
                    _regAccount();
                    break;
                case "btnCancelLogin":
                    objLoginArea.SetActive(false);
                    objLoginByAccount.SetActive(true);
                    btn_wxLogin.SetActive(true);
                    break;
                case "btnConfirmLogin":
                    _userLogin();
                    break;
                case "BtnDownload":
                    Application.OpenURL("https://itunes.apple.com/cn/app/id1121924528?l=zh&ls=1&mt=8");
                    break;
            }
        }
        
    }

    /// <summary>
    /// regInputArea is read as account, password and repeated password at indexes 0, 1 and 2.
    /// Checks run in order: empty account, either password empty, then mismatch; only when all pass
    /// is QuickNewAccount sent. RegisterSuccess reads the same fields again, so they must still
    /// hold the values when it runs.
    /// </summary>
    void _regAccount()
    {
        if (regInputArea[0].value == string.Empty)
        {
                Main.tips.AlertTip("账号不可为空");
        }
        else  if ((regInputArea[1].value == string.Empty || regInputArea[2].value == string.Empty))
        {
            Main.tips.AlertTip("密码不可为空");
        }
        else if (regInputArea[1].value != regInputArea[2].value) {
            Main.tips.AlertTip("两次密码输入不一致");
        }
        else
        {
            Main.cmd.login.QuickNewAccount(regInputArea[0].value,regInputArea[1].value);
        }

        
    }

    public void RegisterSuccess() {
        Main.cmd.login.Login(regInputArea[0].value, regInputArea[1].value);
    }

	protected override void Start ()
    {
        base.Start();

        // Setup runs only when Main.scene exists; this instance is registered as both the login
        // scene and the current scene before the configuration request starts.
        if (Main.scene != null)
        {
            Debug.Log("Start SceneLogin !");

            Main.scene.login = this;
            Main.scene.currentScene = this;
            lbl_ver.text = Main.version.GetVersion();
            // The coroutine is started by its string name, so GetServerInfo must keep that name.
            StartCoroutine("GetServerInfo");
        }


    }

	/// <summary>
	/// Values are read as strings and converted with int.Parse, so a non-numeric status, port or
	/// version throws and ends the coroutine before any resource loading.
	/// </summary>
	public IEnumerator GetServerInfo()
	{
        string _path = string.Format("http://login.example:8080/login?p={0}&v={1}", "com.online.tdsg.ad1", 2017005111426L);
        Debug.Log(_path);

        WWW web = new WWW(_path);
        yield return web;

        if (web.isDone)
        {
            JSONObject json = JSONObject.Parse(web.text);

            Debug.Log(json);

            if (json == null)
            {
                Main.tips.AlertTip(ChineseConfig.Tips[(int)MonoTool.languageType][0]);
            }
            else if (string.IsNullOrEmpty(json["host"].Str))
            {
                ObjVerUpdate.SetActive(true);
            }
            else {
                // Only status 0 continues; any other value shows its server message and nothing
                // more happens.
                if (_isAllowConnectServer(int.Parse(json["status"].Str)))
                {
                    if (string.IsNullOrEmpty(json["host"].Str))
                    {
                        ObjVerUpdate.SetActive(true);
                    }
                    else {
                        NetService.host = json["host"].Str;
                        NetService.port = int.Parse(json["port"].Str);
                        // Both the configuration address and the resource address come from the
                        // same xml0 field.
                        DefLoading.WEB_XML_ADDRESS = json["xml0"].Str;//提供WEB基础资源目录
                        DefLoading.WEB_RES_ADDRESS = json["xml0"].Str;//资源下载的目录
                         DefLoading.WEB_RES_VERSION = int.Parse(json["resVersion"].Str);
                        DefLogin.CHARGESERVER = json["xml1"].Str;
                        Debug.Log("配置表地址：" + DefLoading.WEB_XML_ADDRESS);
                        // A loginType of 0 enables quick login; CheckVersionComplete and
                        // WXCallback read isQuickLogin to choose which buttons to show.
                        isQuickLogin = int.Parse(json["loginType"].Str) == 0;
                        Main.monoTool.SetCurrentXMLVer(int.Parse(json["xmlVersion"].Str));
                        Main.loading.Init();
                    }
                    _loadWebResource();
                }
            }
        }
    }

    /// <summary>
    /// The stored version is written only by PackOver, so it changes only after a download has been
    /// fully unpacked. For example, stored 3 against server 4 clears the Unity cache and checks the
    /// network; matching versions load straight away.
    /// </summary>
    void _loadWebResource() {
        int lastWEBResVersion = PlayerPrefs.GetInt("WEB_RES_VERSION", 0);
        if (lastWEBResVersion != DefLoading.WEB_RES_VERSION)
        {
            Caching.CleanCache();
            int _networkState = Main.net.CheckNetworkState();
            // State 2 asks the player first through a two-button dialog, state 0 loads directly,
            // and any other state loads nothing.
            if (_networkState == 2)
            {
                Main.tips.ShowDialogTwoBtn(ChineseConfig.Tips[(int)MonoTool.languageType][4], _loadResConfirm);
            }
            else if (_networkState == 0)
            {
                Main.netResource.LoadNetResource();
            }
            
        }
        else {
            Main.netResource.LoadNetResource();
        }
        
    }

    /// <summary>
    /// Only a button named btnConfirm continues the download; any other button quits the
    /// application.
    /// </summary>
    void _loadResConfirm(GameObject obj) {
        if (obj.name == "btnConfirm")
        {
            Main.netResource.LoadNetResource();
        }
        else {
            Application.Quit();
        }
    }

    private bool _isAllowConnectServer(int status)
	{
        if (status.Equals(0))
        {
            return true;
        }
        else {
            // The nonzero status indexes ServerTips for the current language, so every status the
            // server sends needs an entry there.
            Main.tips.AlertTip(ChineseConfig.ServerTips[(int)MonoTool.languageType][status]);
            return false;
        }
	}

	

	public void ConnectServer()
	{
		// openType 0 or below opens a network connection; openType 1 skips straight to
		// ConnectComplete; larger values do nothing.
		if (Main.data.account.openType <= 0){
			Connect();
		}else if (Main.data.account.openType == 1){
			ConnectComplete();
		}
	}

    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Run(float _time)
    {
        base.Run(_time);
    }

    public override void UpdateUi()
    {
    }

    void Connect()
    {
        if (Main.net != null)
        {
			Debug.Log ("开始链接......");
            Main.net.Connect();
        }
    }

    public void ConnectComplete()
    {
        Debug.Log("链接成功 !");
        Main.cmd.login.CheckVersion();
    }

    /// <summary>
    /// A failed check shows the update object. For openType 0, saved account and password log in
    /// directly; otherwise the account panel shows when quick login is off, and the KEY_QUICK_LOGIN
    /// flag, set to 1 by QuickLoginComplete, chooses between showing the quick login button and
    /// logging in automatically. openType 1 goes straight to LOADING.
    /// </summary>
    public void CheckVersionComplete(bool _isRight)
    {
        Debug.Log("效验 : " + _isRight);
        if (_isRight)
        {
            if (Main.data != null)
            {
                if (Main.data.account.openType == 0)
                {
                    if (!string.IsNullOrEmpty(Main.data.account.account)
                        && !string.IsNullOrEmpty(Main.data.account.password))
                    {
                        Debug.Log("使用本地保存的账户信息登陆,账号:" + Main.data.account.account);
                        Login(Main.data.account.account, Main.data.account.password);
                    }
                    else
                    {
                        Debug.Log("没有保存账户信息 !");
                        Debug.Log("快速登录 !");
                        objLoginByAccount.SetActive(!isQuickLogin);
                        if (PlayerPrefs.GetInt(Main.data.account.KEY_QUICK_LOGIN, 0) == 0)
                        {
                            btn_quickLogin.SetActive(isQuickLogin);
                        }
                        else
                        {
                            playerQuickLogin();
                        }
                        // Traditional Chinese reuses btn_wxLogin with another sprite; since the
                        // language is not CHINESE, its clicks go to _FBLogin.
                        if (MonoTool.languageType == MonoTool.langType.CHINESE_TRADITIONAL) {
                            SprLoginType.spriteName = "fbbuttubao";
                            btn_wxLogin.SetActive(true);
                        }
                    }
                }else if (Main.data.account.openType == 1){
                    Main.scene.ChangeSceneState(DefScene.SceneState.LOADING);
                }

                Main.guide.isConnect = true;
            }
        }
        else
        {
            ObjVerUpdate.SetActive(true);
        }
    }

	public void QuitApp(GameObject go)
	{
        
        Debug.Log("exit");
        Application.Quit();
	}

    /// <summary>
    /// Only the string "1" shows the btn_wxLogin button. With quick login off it moves to x 0 at
    /// the quick login button's height; with any other value the quick login button moves to x 0
    /// instead.
    /// </summary>
    public void WXCallback(string _installed) {

        if (_installed == "1")
        {
            SprLoginType.spriteName = "weixingtubiao";
            btn_wxLogin.SetActive(true);
            if (!isQuickLogin)
            {
                btn_wxLogin.transform.localPosition = new Vector3(0, btn_quickLogin.transform.localPosition.y,0);
            }
        }
        else {
            btn_quickLogin.transform.localPosition = new Vector3(0, btn_quickLogin.transform.localPosition.y, 0);
        }

    }

    /// <summary>
    /// Without a saved account name the quick login uses macAddress; with one, a normal account
    /// login is sent.
    /// </summary>
    void playerQuickLogin() {
        if (string.IsNullOrEmpty(Main.data.account.account))
        {
            Main.cmd.login.QuickLogin(Main.data.account.macAddress);
        }else{
            Main.cmd.login.Login(Main.data.account.account, Main.data.account.password);
        }
    }

    /// <summary>
    /// The clicked button and the last listener are hidden and the tip shown, so a second click
    /// cannot send another request.
    /// </summary>
    void _quickLogin(GameObject go) {

        NGUITools.SetActive(go, false);
        NGUITools.SetActive(listeners[listeners.Length-1].gameObject, false);

        NGUITools.SetActive(lbl_tips, true);
        if (Main.cmd != null)
        {
            Main.cmd.login.QuickLogin(Main.data.account.macAddress);
        }
    }

    /// <summary>
    /// Each empty field shows its alert and returns before any request is sent.
    /// </summary>
    void _userLogin() {
        if (loginInputArea[0].value == string.Empty) {
            Main.tips.AlertTip("账号不可为空");
             return;
        }
        if (loginInputArea[1].value == string.Empty)
        {
            Main.tips.AlertTip("密码不可为空");
            return;
        }
        NGUITools.SetActive(lbl_tips, true);
        Main.cmd.login.Login(loginInputArea[0].value, loginInputArea[1].value);
    }

    public void XiaomiLogin(string _sessionID)
	{
            NGUITools.SetActive(lbl_tips, true);
			Main.cmd.login.XiaomiLogin(Main.data.account.macAddress, _sessionID);
	}

    public void UCLogin(string _sID)
	{
            NGUITools.SetActive(lbl_tips, true);
			Main.cmd.login.UCLogin(_sID);
	}

    public void ConnectFail(string _failRes)
    {
        Debug.Log(_failRes);
        if (Main.net != null)
        {
            Main.net.Close();
        }
    }

    void Login(string _account, string _password)
    {
        if (Main.cmd != null)
        {
            Main.cmd.login.Login(_account, _password);
        }
    }

	/// <summary>
	/// The account is saved only when isSavePassword is set and Main.data exists; the scene then
	/// moves to LOADING.
	/// </summary>
	public void LoginComplete()
	{
		Debug.Log("登陆成功 !");
        if (isSavePassword&&Main.data != null)
        {
            Main.data.account.SaveAccount();
        }
        
		if (Main.scene != null)
		{
			Main.scene.ChangeSceneState(DefScene.SceneState.LOADING);
		}
    }

    /// <summary>
    /// The returned account string is stored as macAddress, and setting KEY_QUICK_LOGIN to 1 makes
    /// the next CheckVersionComplete log in automatically through playerQuickLogin.
    /// </summary>
    public void QuickLoginComplete(string _account)
    {
        Debug.Log("快速登陆成功 !");
        Main.data.account.macAddress = _account;
        if (isSavePassword && Main.data != null)
        {
            PlayerPrefs.SetInt(Main.data.account.KEY_QUICK_LOGIN, 1);
            Main.data.account.SaveAccount();
        }
        
            Main.scene.ChangeSceneState(DefScene.SceneState.LOADING);
    }



    void _wxLogin(GameObject go)
    {
        NGUITools.SetActive(btn_quickLogin, false);
        NGUITools.SetActive(go, false);

        NGUITools.SetActive(lbl_tips, true);
        // A stored expiry that is positive and later than the current timestamp reuses the
        // existing token to fetch user info; otherwise a full login starts.
        if (PlayerPrefs.GetInt("access_token_expires_in", 0) > 0 && PlayerPrefs.GetInt("access_token_expires_in") > SystemTools.GetSystemTimestamp())
        {
            Main.monoTool.WXLoginGetUserInfo();
        }
        else {
            Main.monoTool.WXLogin();
        }
        
    }



    void _FBLogin(GameObject obj)
    {
        NGUITools.SetActive(btn_quickLogin, false);
        NGUITools.SetActive(obj, false);

        NGUITools.SetActive(lbl_tips, true);
        if (Main.monoTool.IsFBLogin())
        {
            Main.monoTool.LoginWithFBLocal();
        }
        else {
            Main.monoTool.LoginWithFB();
        }

    }

    public void SetLoadProgress(float loadItemProgress ,WWW www,int loadTotalCount,bool isLoadNet){
        sliderValueTemp = loadItemProgress;
        wwwProcess = www;
        totalLoadCount = loadTotalCount;
        downOrPack = isLoadNet;
    }

    /// <summary>
    /// The resource version is recorded only here, so a download interrupted before packing ends
    /// clears the cache again on the next launch.
    /// </summary>
    public void PackOver() {
        downOrPack = true;
        SetBgTexture();
        PlayerPrefs.SetInt("WEB_RES_VERSION", DefLoading.WEB_RES_VERSION);
    }

    public void SetBgTexture() {
        TexBg.mainTexture =  Main.netResource.GetImageFromAB("denglujiemian");
    }

    /// <summary>
    /// For example, sliderValueTemp 0.5, totalLoadCount 4 and request progress 0.6 give 0.5 + 0.15
    /// = 0.65, shown as 65.00 after the tip text.
    /// </summary>
    void Update() {
        if (wwwProcess != null && downOrPack)
        {

            SliderLoadProgress.value = sliderValueTemp+ wwwProcess.progress / totalLoadCount;
			LabLoad.text = string.Format("{0}{1}%", ChineseConfig.Tips[(int)MonoTool.languageType][5],(SliderLoadProgress.value * 100).ToString("#0.00"));
            // At 1 or more the slider resets to 0 and the request is dropped, so nothing moves
            // until SetLoadProgress supplies a new one.
            if (SliderLoadProgress.value >= 1.0f)
            {
                downOrPack = false;
                SliderLoadProgress.value = 0;
                wwwProcess = null;
            }
        }
    }

    /// <summary>
    /// The slider's parent object is hidden, taking every sibling under that parent with it.
    /// </summary>
    public void HideSliderLoadProgress() {
        SliderLoadProgress.transform.parent.gameObject.SetActive(false);
    }
}
