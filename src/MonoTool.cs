/*
 * Gathers shared helpers on one MonoBehaviour: string splitting, random rolls, NGUI depth and
 * layer fixes, child lookup and button sounds, plus a repeating network check, config XML download
 * and caching, and WeChat, Facebook and native Android login and sharing. Awake fills the NPC
 * offset table, picks the static languageType from CheckIPV.GetLocalLanguage and then sets up
 * Facebook, so everything that reads MonoTool.languageType sees it from then on. languageType also
 * chooses the font atlas, the language XML file and the error tip text. Config loading chains one
 * coroutine per loading-list entry, advancing currentLoadCount until it reaches totalLoadCount.
 * Native Android calls go through the current Unity activity by method name.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Facebook.MiniJSON;
using Facebook.Unity;
using Boomlagoon.JSON;

public class MonoTool : MonoBehaviour
{
    /// <summary>
    /// Start calls SetActive(false) on this when languageType is not CHINESE, so it must be
    /// assigned in the Inspector for that case.
    /// </summary>
    public GameObject guangdian;

    /// <summary>
    /// appId goes into both the code exchange and the token refresh request; appSec goes only into
    /// the code exchange in WXLoginGetToken.
    /// </summary>
    private string appId = "WECHAT_APP_ID";
    private string appSec = "WECHAT_APP_SECRET";
    private ArrayList process_log_message;
    private string process_error_log = string.Empty;

    /// <summary>
    /// Set when sdkLoginCallback gets non-empty user info and cleared by sdkLogoutCallback;
    /// sdkLoginExit asks for a new login only while this is false.
    /// </summary>
    private bool isSdkLogined = false;
    /// <summary>
    /// Keeps Escape from calling the native exit again until sdkExitCancelCallback clears it.
    /// </summary>
    private bool isExitShow = false;
    /// <summary>
    /// Flipped by the parameterless OnApplicationPause, so that method treats its calls as
    /// alternating pause and resume; Start resets it to false.
    /// </summary>
    private bool pauseStatus = false;
    /// <summary>
    /// Holds the single wait overlay: ShowAlertWait creates one only when this is null, and
    /// DestoryAlertWait destroys it and nulls it again.
    /// </summary>
    private GameObject _alertWait;


    public delegate void GetHeadIconCallback(Texture headIcon);

    /// <summary>
    /// Receives the texture found by GetPlayerHeadIconTexture; while null, the result is dropped.
    /// </summary>
    public GetHeadIconCallback GetHeadIcon;

    public static langType languageType;

    /// <summary>
    /// Covers local language codes 0 to 3 only: 0 maps to CHINESE and 1 to 3 map to
    /// CHINESE_TRADITIONAL. Codes of 4 and above are handled in _initLanuageType without this
    /// table.
    /// </summary>
    public Dictionary<int, langType> languageInfoDic = new Dictionary<int, langType>()
    {
        { 0, langType.CHINESE },
        { 1, langType.CHINESE_TRADITIONAL },
        { 2, langType.CHINESE_TRADITIONAL },
        { 3, langType.CHINESE_TRADITIONAL }
    };

    /// <summary>
    /// The ordinal is used as an index into ChineseConfig.Tips and as the digit in the
    /// language_config file name, so reordering members changes which text and file are used.
    /// </summary>
    public enum langType
    {
        CHINESE,
        CHINESE_TRADITIONAL
    }

    /// <summary>
    /// Null until SetShopItemPrice runs; each call replaces the whole dictionary.
    /// </summary>
    public Dictionary<string, string> shopItemPriceDic;

    /// <summary>
    /// Keys are the strings "1" to "40", added once by InitNpcPos in Awake; a second InitNpcPos
    /// call would throw on the duplicate keys.
    /// </summary>
    public Dictionary<string, Vector3> NpcPosDic = new Dictionary<string, Vector3>();

    /// <summary>
    /// Count of loading-list entries done so far; it advances only after an entry has been parsed,
    /// so a failed download retries the same index.
    /// </summary>
    private int currentLoadCount;
    private int totalLoadCount;
    private List<DefLoading.LoadingRes> loadingList;
    /// <summary>
    /// Set through SetCurrentXMLVer before LoadingConfigList. It is compared with the stored
    /// WEB_XML_VERSION and sent as the ?v= query value on every download.
    /// </summary>
    private int curXMLVer;
    /// <summary>
    /// Assigned by LoadingConfigList or DelXMLConfig; _getSavePath builds every cache path from it.
    /// </summary>
    private string xmlConfigPath;

    /// <summary>
    /// Chosen by the entry point that starts the token flow and read by _wxLoginGetUserInfo: true
    /// logs in with the WeChat account, false links it to the current character.
    /// </summary>
    private bool isWXLogin = false;

    /// <summary>
    /// _initLanuageType runs before _initFB because _initFB sets up Facebook only when languageType
    /// is CHINESE_TRADITIONAL.
    /// </summary>
    private void Awake()
    {
        InitNpcPos();
        _initLanuageType();
        _initFB();
    }

    private void Start()
    {
        pauseStatus = false;
        if (languageType != langType.CHINESE)
        {
            guangdian.SetActive(false);
        }
    }

    private void _initLanuageType()
    {
        // Example: a code of 2 maps through the table to CHINESE_TRADITIONAL, and a code of 7
        // skips the table and also ends up CHINESE_TRADITIONAL.
        int _localLanguage = CheckIPV.GetLocalLanguage();
        if (_localLanguage < 4)
        {
            languageType = languageInfoDic[_localLanguage];
        }
        else
        {
            languageType = langType.CHINESE_TRADITIONAL;
        }
    }

    /// <summary>
    /// Loads the "Jianti" prefab for CHINESE or "Fanti" for CHINESE_TRADITIONAL from
    /// Main.netResource and publishes its UIAtlas through the static UiResetSpriteContent.atlas, so
    /// that prefab must already be available.
    /// </summary>
    public void SetFontStyle()
    {
        GameObject atlasObj = null;
        if (languageType == langType.CHINESE)
        {
            atlasObj = Main.netResource.GetPrefab("Jianti");
        }
        else if (languageType == langType.CHINESE_TRADITIONAL)
        {
            atlasObj = Main.netResource.GetPrefab("Fanti");
        }
        UiResetSpriteContent.atlas = atlasObj.GetComponent<UIAtlas>();
    }

    public GameObject InstantiateObj(GameObject _go)
    {
        if (_go != null)
        {
            return GameObject.Instantiate(_go);
        }
        return null;
    }

    /// <summary>
    /// _value is a chance out of _total with one decimal place of resolution. Example: _value 12.5
    /// and _total 100 draw an integer from 1 to 1000 and succeed when it is at most 125, so the
    /// chance is 12.5%. A _value of 0 or less never succeeds, and a _value of _total or more always
    /// does.
    /// </summary>
    public bool IsProbability(float _value, int _total = 100)
    {
        int _rdm = UnityEngine.Random.Range(1, _total * 10 + 1);
        if (_rdm > 0 && _rdm <= _value * 10)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Splits by cutting at the first separator again and again, keeping empty pieces: "a,,b" gives
    /// ["a","","b"] and "a," gives ["a",""]. Null or empty input returns null rather than an empty
    /// list.
    /// </summary>
    public List<string> CutString(string _str, char _separator = ',')
    {
        if (!string.IsNullOrEmpty(_str))
        {
            List<string> _strList = new List<string>();
            while (true)
            {
                int _start = _str.IndexOf(_separator);
                if (_start == -1)
                {
                    _strList.Add(_str);
                    break;
                }
                else
                {
                    _strList.Add(_str.Substring(0, _start));
                    _str = _str.Substring(_start + 1, _str.Length - _start - 1);
                }
            }
            return _strList;
        }
        return null;
    }

    /// <summary>
    /// Splits the same way as CutString, but int.Parse each piece, so an empty piece such as the
    /// tail of "3,15," throws a FormatException; "3,15" gives [3,15].
    /// </summary>
    public List<int> CutStringToInt(string _str, char _separator = ',')
    {
        if (!string.IsNullOrEmpty(_str))
        {
            List<int> _intList = new List<int>();
            while (true)
            {
                int _start = _str.IndexOf(_separator);
                if (_start == -1)
                {
                    _intList.Add(int.Parse(_str));
                    break;
                }
                else
                {
                    _intList.Add(int.Parse(_str.Substring(0, _start)));
                    _str = _str.Substring(_start + 1, _str.Length - _start - 1);
                }
            }
            return _intList;
        }
        return null;
    }

    /// <summary>
    /// Splits the same way as CutString and passes each piece through float.Parse; an empty or
    /// non-numeric piece throws a FormatException.
    /// </summary>
    public List<float> CutStringToFloat(string _str, char _separator = ',')
    {
        if (!string.IsNullOrEmpty(_str))
        {
            List<float> _floatList = new List<float>();
            while (true)
            {
                int _start = _str.IndexOf(_separator);
                if (_start == -1)
                {
                    _floatList.Add(float.Parse(_str));
                    break;
                }
                else
                {
                    _floatList.Add(float.Parse(_str.Substring(0, _start)));
                    _str = _str.Substring(_start + 1, _str.Length - _start - 1);
                }
            }
            return _floatList;
        }
        return null;
    }

    /// <summary>
    /// Returns one string per character of the decimal form: 305 gives ["3","0","5"], and -42 gives
    /// ["-","4","2"].
    /// </summary>
    public List<string> CutNumberToString(int _number)
    {
        string _str = _number.ToString();
        List<string> _strList = new List<string>();
        for (int i = 0; i < _str.Length; i++)
        {
            _strList.Add(_str.Substring(i, 1));
        }
        return _strList;
    }

    /// <summary>
    /// Adds _depth to every UIWidget on _obj and its active children and enables each one. The
    /// offset is added, not set, so two calls with 10 raise depths by 20.
    /// </summary>
    public void ResetDepth(GameObject _obj, int _depth)
    {
        if (_obj != null)
        {
            UIWidget[] widgets = _obj.transform.GetComponentsInChildren<UIWidget>();
            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i].depth += _depth;
                widgets[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Sets the layer of _obj and every active descendant; a null _obj does nothing.
    /// </summary>
    public void SetLayer(GameObject _obj, int _layer)
    {
        if (_obj != null)
        {
            Transform[] transforms = _obj.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < transforms.Length; i++)
            {
                transforms[i].gameObject.layer = _layer;
            }
        }
    }

    /// <summary>
    /// Reuses an existing UIPlaySound or adds one, then reloads the clip from Resources at
    /// soundName on each call and sets it to play on press at volume and pitch 1.
    /// </summary>
    public void AddBtnSound(GameObject objBtn, string soundName = "Sound/ButtonDown")
    {
        UIPlaySound uiSound = objBtn.GetComponent<UIPlaySound>();
        if (uiSound == null)
        {
            uiSound = objBtn.AddComponent<UIPlaySound>();
        }
        uiSound.audioClip = Resources.Load(soundName) as AudioClip;
        uiSound.trigger = UIPlaySound.Trigger.OnPress;
        uiSound.volume = 1;
        uiSound.pitch = 1;
    }

    /// <summary>
    /// Depth-first search: the node itself is checked first, then each child subtree in index
    /// order, and the first match is returned. GetChild reaches inactive children too; the result
    /// is null when no object has the name.
    /// </summary>
    public static GameObject GetGameObjectByName(GameObject parent, string objName)
    {
        if (parent != null && parent.name == objName)
        {
            return parent;
        }
        if (parent.transform.childCount < 1)
        {
            return null;
        }
        GameObject rtnObj = null;
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            GameObject childObj = parent.transform.GetChild(i).gameObject;
            rtnObj = GetGameObjectByName(childObj, objName);
            if (rtnObj != null)
            {
                break;
            }
        }
        return rtnObj;
    }

    /// <summary>
    /// MakePixelPerfect first resets the sprite to its native size so the aspect ratio comes from
    /// the art. Example: native 200x100 gives ratio 2, so width 300 yields height 150; the height
    /// is truncated to an int.
    /// </summary>
    public static void SetSprByWidth(int width, UISprite spr)
    {
        spr.MakePixelPerfect();
        float _scale = spr.width * 1.0f / spr.height;
        spr.width = width;
        spr.height = (int)(width / _scale);
    }

    public void OnApplicationPause()
    {
        pauseStatus = !pauseStatus;
        if (pauseStatus)
        {
            // A character ID above 0 is the condition used here for a logged-in player; without
            // one no repeating check is running to cancel or restart.
            if (Main.cmd != null && Main.data != null && Main.data.character.ID > 0)
            {
                CancelHB();
            }
        }
        else
        {
            // IsInvoking stops a second InvokeRepeating from stacking on one that is still
            // running.
            if (Main.cmd != null && Main.data != null && Main.data.character.ID > 0 && !IsInvoking("HBEexcuteTest"))
            {
                StartHB();
            }
            // Facebook is set up again on every resume handled by this method.
            _initFB();
        }
    }

    /// <summary>
    /// Stops the repeating check and closes the connection; inside a PVE fight it reconnects in
    /// place, otherwise it resets guide.isFirst and returns to the LOGIN scene.
    /// </summary>
    public void NetReconnect()
    {
        Debug.Log("NetReconnect");
        CancelHB();
        Main.net.Close();
        if (Main.scene.fightPVE != null)
        {
            Main.cmd.login.Reconnect();
        }
        else
        {
            Main.data.guide.isFirst = true;
            Main.scene.ChangeSceneState(DefScene.SceneState.LOGIN);
        }
    }

    /// <summary>
    /// Clears any wait overlay and tells a running PVE fight that reconnection is done. HBState is
    /// cleared before the repeating call starts, so the first tick, which runs at once, always
    /// takes the HBTest branch; after that it runs every 8 seconds.
    /// </summary>
    public void StartHB()
    {
        DestoryAlertWait();
        if (Main.scene.fightPVE != null)
        {
            Main.scene.fightPVE.netController.ReConnectComplete();
        }
        Main.cmd.login.HBState = false;
        InvokeRepeating("HBEexcuteTest", 0, 8);
    }

    /// <summary>
    /// If HBState is true when a tick runs, the tick shows the fight net warning, stops the
    /// repeating call and, outside PVE fights, starts AutoReconnect. Otherwise it hides the warning
    /// and calls HBTest again.
    /// </summary>
    public void HBEexcuteTest()
    {
        if (Main.cmd.login.HBState)
        {
            if (Main.scene.fight!=null)
            {
                Main.scene.fight.ui.head.ShowNetWarning();
            }
            CancelHB();
            // Inside a PVE fight no reconnect is started from here.
            if (Main.scene.fightPVE==null)
            {
                AutoReconnect();
            }
            Debug.Log("reconnect");
        }
        else
        {
            if (Main.scene.fight!=null)
            {
                Main.scene.fight.ui.head.CloseNetWarning();
            }
            Main.cmd.login.HBTest();
        }
    }

    public void CancelHB()
    {
        CancelInvoke("HBEexcuteTest");
    }

    /// <summary>
    /// With a network state of 0 or above, it shows the wait overlay and reconnects. Otherwise it
    /// shows tip 7 for the current language in a two-button dialog whose action is AutoReconnect
    /// itself, so every retry checks the network again.
    /// </summary>
    public void AutoReconnect()
    {
        int _state = Main.net.CheckNetworkState();
        if (_state >= 0)
        {
            ShowAlertWait();
            Main.net.Close();
            Main.cmd.login.Reconnect();
        }
        else
        {
            Main.tips.ShowDialogTwoBtn(ChineseConfig.Tips[(int)MonoTool.languageType][7], AutoReconnect);
        }
    }

    /// <summary>
    /// Same retry with a GameObject parameter so it can be passed where a callback takes the
    /// clicked object; go is ignored.
    /// </summary>
    public void AutoReconnect(GameObject go)
    {
        AutoReconnect();
    }

    /// <summary>
    /// Asks the current Android activity to run its sdkLogin method; _userinfo is ignored. This
    /// works only in an Android player, where the AndroidJavaClass calls reach Java.
    /// </summary>
    public void sdkInited(string _userinfo = "")
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("sdkLogin");
        Debug.Log("sdkLogin2");
    }

    /// <summary>
    /// Empty user info starts the native login again. Otherwise it marks the SDK login and passes
    /// the raw string to the login scene's UCLogin.
    /// </summary>
    public void sdkLoginCallback(string _userinfo = "")
    {
        Debug.Log("sdkLoginCallback");
        if (string.IsNullOrEmpty(_userinfo))
        {
            sdkInited(string.Empty);
        }
        else
        {
            isSdkLogined = true;
            Debug.Log(_userinfo);
            Main.scene.login.UCLogin(_userinfo);
        }
    }

    public void sdkLoginExit(string _userinfo = "")
    {
        Debug.Log("sdkLoginExit");
        if (!isSdkLogined)
        {
            sdkInited(string.Empty);
        }
    }

    public void sdkExitCancelCallback()
    {
        Debug.Log("sdkExitCancelCallback");
        isExitShow = false;
    }

    public void sdkCloseCallback()
    {
        Debug.Log("sdkCloseCallback");
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll also clears WEB_XML_VERSION, the WeChat tokens and FBUserId. The next
    /// LoadingConfigList therefore reads a stored version of 0 and downloads again unless curXMLVer
    /// is 0.
    /// </summary>
    public void sdkLogoutCallback()
    {
        Debug.Log("sdkLogoutCallback");
        isSdkLogined = false;
        Main.data.guide.isFirst = true;
        CancelHB();
        PlayerPrefs.DeleteAll();
        Main.scene.ChangeSceneState(DefScene.SceneState.LOGIN);
    }

    /// <summary>
    /// An empty order removes the wait overlay and stops. Otherwise the check is started by
    /// coroutine name, which allows one argument and lets StopCoroutine("chargeCallbackCheck") end
    /// it.
    /// </summary>
    public void sdkChargeCallback(string order_info)
    {
        Debug.Log("string stream_id : " + order_info);
        if (string.IsNullOrEmpty(order_info))
        {
            Main.monoTool.DestoryAlertWait();
            return;
        }
        StartCoroutine("chargeCallbackCheck", order_info);
    }

    /// <summary>
    /// Posts order_info as a form field to the charge server callback path and only logs the reply;
    /// neither failure nor success changes any state here.
    /// </summary>
    public IEnumerator chargeCallbackCheck(string order_info)
    {
        WWWForm postStr = new WWWForm();
        postStr.AddField("order_info", order_info);
        WWW web = new WWW(DefLogin.CHARGESERVER + "/google/callback.php", postStr);
        yield return web;
        Debug.Log(web.text);
    }

    /// <summary>
    /// pay_url is only logged; the native GooglePay call gets buy_id first and order_id second.
    /// </summary>
    public void sdkCharge(string order_id, string buy_id)
    {
        Debug.Log("sdkCharge");
        string pay_url = Main.data.account.accountID.ToString() + "_" + Main.data.bag.GetGoldCount().ToString() + "_" + Main.data.character.viplevel.ToString() + "_1_" + Main.data.character.name + "_" + Main.data.character.ID + "_com.online.tdsg.ad1";
        Debug.Log(pay_url);
        SDKApi("GooglePay", buy_id, order_id);
        Debug.Log("sdkCharge");
    }

    public void SetCurrentXMLVer(int ver)
    {
        curXMLVer = ver;
    }

    /// <summary>
    /// SetCurrentXMLVer must run first, and the loading list needs at least one entry because index
    /// 0 is read at once. On a version mismatch the cache folder is deleted and the chain
    /// downloads. The new version is stored as soon as the chain starts, not when it finishes.
    /// </summary>
    public void LoadingConfigList()
    {
        xmlConfigPath = Application.persistentDataPath + "/XMLConfig";
        Debug.Log(xmlConfigPath);

        currentLoadCount = 0;

        loadingList = Main.loading.GetLoadingList();
        totalLoadCount = loadingList.Count;

        int localXMLVer = PlayerPrefs.GetInt("WEB_XML_VERSION", 0);
        if (curXMLVer != localXMLVer)
        {
            Debug.Log("Load From Net");
            DelXMLConfig();
            StartCoroutine(_startLoading(loadingList[currentLoadCount], false));
            PlayerPrefs.SetInt("WEB_XML_VERSION", curXMLVer);
        }
        else
        {
            Debug.Log("Load From Local");
            StartCoroutine(_startLoading(loadingList[currentLoadCount], true));
        }
    }

    private IEnumerator _startLoading(DefLoading.LoadingRes loadingRes, bool isLoadLocal)
    {
        // A missing cached file switches this entry to download, and the false flag is passed on,
        // so every later entry in this chain downloads too.
        if (isLoadLocal)
        {
            string filePath = Application.persistentDataPath + "/XMLConfig/" + loadingRes.fileName;
            if (!File.Exists(filePath))
            {
                Debug.Log("file is not exist");
                isLoadLocal = false;
            }
        }
        if (!isLoadLocal)
        {
            string downUrl = loadingRes.address + loadingRes.fileName + "?v=" + curXMLVer.ToString();
            WWW www = new WWW(downUrl);

            yield return www;
            // On a failed download the counter stays put, so the chained call below requests the
            // same entry again.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                _setXmlInfo(www.text, loadingRes);
                currentLoadCount++;
            }
        }
        else
        {

            _loadLocalXML(loadingRes);
            currentLoadCount++;
        }
        // Example: after 3 of 12 entries the bar is set to 0.25.
        Main.scene.loading.SetProgress(currentLoadCount * 1f / totalLoadCount);
        if (currentLoadCount >= totalLoadCount)
        {
            // After the last entry, the loading list is cleared, the character list is requested
            // and the language is sent.
            Main.loading.ClearLoadingList();
            Main.cmd.character.GetCharacterList();
            Main.cmd.character.SetLanguageType(languageType);
        }
        else
        {
            // Each entry starts the next one as a new coroutine instead of looping, so the entries
            // load strictly one after another.
            StartCoroutine(_startLoading(loadingList[currentLoadCount], isLoadLocal));
        }
    }

    private void _setXmlInfo(string xmlStr, DefLoading.LoadingRes loadingRes)
    {
        string filePath = _getSavePath(loadingRes.fileName);

        // Overwrites any older file and writes UTF-8 without a byte order mark, then parses the
        // saved copy through _loadLocalXML.
        StreamWriter writer = new StreamWriter(filePath, false, new System.Text.UTF8Encoding(false));
        writer.Write(xmlStr);
        writer.Close();
        _loadLocalXML(loadingRes);
    }

    private void _loadLocalXML(DefLoading.LoadingRes loadingRes)
    {
        // Any name containing language_config becomes "language_config" plus the languageType
        // ordinal, for example language_config1.xml for CHINESE_TRADITIONAL. The name is changed
        // on the passed object itself, so later uses of the same LoadingRes see the new name.
        if (loadingRes.fileName.Contains("language_config"))
        {
            loadingRes.fileName = "language_config" + ((int)languageType).ToString() + ".xml";
        }
        string filePath = _getSavePath(loadingRes.fileName);
        // A missing file is skipped without error, and no config is set for that entry.
        if (File.Exists(filePath))
        {
            System.Xml.XmlDocument xmlInfo = new System.Xml.XmlDocument();
            xmlInfo.Load(filePath);

            // Hands the parsed document to Main.config.SetConfig, which uses configType and
            // configFun from the entry to pick the target.
            Main.config.SetConfig(loadingRes.configType, loadingRes.configFun, new object[] { xmlInfo });
        }
    }

    /// <summary>
    /// Loads a single entry straight from the network and runs loadingOver once it has been saved
    /// and parsed.
    /// </summary>
    public void LoadingConfig(DefLoading.LoadingRes loadingRes, LoadingConfig.LoadingCompleteFun loadingOver)
    {
        StartCoroutine(_startLoading(loadingRes, loadingOver));
    }

    private IEnumerator _startLoading(DefLoading.LoadingRes loadingRes, LoadingConfig.LoadingCompleteFun loadingOver)
    {
        string downUrl = loadingRes.address + loadingRes.fileName + "?v=" + curXMLVer.ToString();
        Debug.Log(downUrl);
        WWW www = new WWW(downUrl);

        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            _setXmlInfo(www.text, loadingRes);
            loadingOver();
        }
        else
        {
            // Any error starts the same request again in a new coroutine, so loadingOver runs only
            // after a successful download.
            StartCoroutine(_startLoading(loadingRes, loadingOver));
        }
    }

    /// <summary>
    /// Creates the cache folder on demand; xmlConfigPath must already be set by LoadingConfigList
    /// or DelXMLConfig.
    /// </summary>
    private string _getSavePath(string fileName)
    {
        if (!Directory.Exists(xmlConfigPath))
        {
            Directory.CreateDirectory(xmlConfigPath);
        }
        return xmlConfigPath + "/" + fileName;
    }

    /// <summary>
    /// Can run before LoadingConfigList because it fills in the default path itself; it deletes the
    /// whole folder with its contents.
    /// </summary>
    public void DelXMLConfig()
    {
        if (string.IsNullOrEmpty(xmlConfigPath))
        {
            xmlConfigPath = Application.persistentDataPath + "/XMLConfig";
        }
        if (Directory.Exists(xmlConfigPath))
        {
            Directory.Delete(xmlConfigPath, true);
        }
    }

    private void Update()
    {
        // Escape opens the native exit only when no exit dialog is already marked as shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isExitShow)
            {
                CallSdkQuit();
            }
        }
    }

    private void CallSdkQuit()
    {
        // The flag is set before the native call, so repeated Escape presses during that call do
        // nothing.
        isExitShow = true;
        Debug.Log("sdkExit");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("sdkExit");
    }

    #region WX Login

    /// <summary>
    /// Clears only the WeChat token keys and the quick-login flag, not all saved prefs as
    /// sdkLogoutCallback does, then stops the repeating check and returns to LOGIN.
    /// </summary>
    public void WXLogout()
    {
        Main.data.guide.isFirst = true;
        CancelHB();

        PlayerPrefs.SetString("openid", string.Empty);
        PlayerPrefs.SetString("access_token", string.Empty);
        PlayerPrefs.SetInt("access_token_expires_in", 0);
        PlayerPrefs.SetString("refresh_token", string.Empty);
        PlayerPrefs.SetInt("refresh_token_expires_in", 0);
        PlayerPrefs.SetInt("isWXUser", 0);
        PlayerPrefs.SetInt(Main.data.account.KEY_QUICK_LOGIN, 0);
        PlayerPrefs.Save();

        Main.scene.ChangeSceneState(DefScene.SceneState.LOGIN);
    }

    public void WXShareCallBack(string code)
    {
        // Text 30125 is shown when the code parses to 0 and text 30126 otherwise; a non-numeric
        // code makes int.Parse throw before the overlay is removed.
        if (int.Parse(code) == 0)
        {
            Main.tips.AlertTip(Main.config.language.GetInfoByIndex(30125), null, "提示");
        }
        else
        {
            Main.tips.AlertTip(Main.config.language.GetInfoByIndex(30126), null, "提示");
        }
        DestoryAlertWait();
    }

    public void WXLoginCallback(string code)
    {
        Debug.Log(code);
        isWXLogin = true;
        StartCoroutine(WXLoginGetToken(code));
    }

    public void WXLinkCallback(string code)
    {
        Debug.Log("WXLinkCallback");
        Debug.Log(code);
        isWXLogin = false;
        StartCoroutine(WXLoginGetToken(code));
    }

    /// <summary>
    /// Exchanges the authorization code for tokens and stores the openid, the access token, its
    /// expiry as SystemTools.GetSystemTimestamp() plus expires_in, the refresh token with a fixed
    /// 2505600 offset, and the isWXUser flag. The user-info request follows whether or not this
    /// exchange succeeded, using whatever tokens are stored.
    /// </summary>
    private IEnumerator WXLoginGetToken(string code)
    {
        string url = "https://api.weixin.qq.com/sns/oauth2/access_token?" +
                     "appid=" + appId +
                     "&secret=" + appSec +
                     "&code=" + code +
                     "&grant_type=authorization_code";
        WWW web = new WWW(url);
        yield return web;

        JSONObject json = new JSONObject();

        if (string.IsNullOrEmpty(web.error) && !string.IsNullOrEmpty(web.text))
        {
            Debug.Log("web text received");
            json = JSONObject.Parse(web.text);
            PlayerPrefs.SetString("openid", json["openid"].Str);
            PlayerPrefs.SetString("access_token", json["access_token"].Str);
            PlayerPrefs.SetInt("access_token_expires_in", SystemTools.GetSystemTimestamp() + int.Parse(json["expires_in"].Str));
            PlayerPrefs.SetString("refresh_token", json["refresh_token"].Str);
            PlayerPrefs.SetInt("refresh_token_expires_in", SystemTools.GetSystemTimestamp() + 2505600);
            PlayerPrefs.SetInt("isWXUser", 1);
            PlayerPrefs.Save();
            Debug.Log("isWXUser : save");
            Main.data.character.isWXUser = true;
            web.Dispose();
            web = null;
        }
        StartCoroutine("_wxLoginGetUserInfo");
    }

    public void WXLoginGetUserInfo()
    {
        isWXLogin = true;
        StartCoroutine("_wxLoginGetUserInfo");

    }

    public void WXLoginRefreshUserInfo()
    {
        isWXLogin = true;
        StartCoroutine("_wxLoginRefreshUserInfo");
    }

    /// <summary>
    /// Reads the token and openid from PlayerPrefs, so one of the token flows must have stored them
    /// first. On a failed request nothing further happens.
    /// </summary>
    private IEnumerator _wxLoginGetUserInfo()
    {
        string access_token = PlayerPrefs.GetString("access_token");
        string openid = PlayerPrefs.GetString("openid");
        string url = "https://api.weixin.qq.com/sns/userinfo?" +
                     "access_token=" + access_token +
                     "&openid=" + openid;
        WWW web = new WWW(url);
        Debug.Log("https://api.weixin.qq.com/sns/userinfo");
        yield return web;
        if (string.IsNullOrEmpty(web.error) && !string.IsNullOrEmpty(web.text))
        {
            Debug.Log("web text : " + web.text);
            JSONObject json = JSONObject.Parse(web.text);
            string _headImgUrl = json["headimgurl"].Str.Replace("\\", string.Empty);

            Debug.Log("welcome wx user : " + json["nickname"].Str);
            // Login path: the nickname becomes the character name and the unionid is sent to the
            // server login.
            if (isWXLogin)
            {
                Main.data.character.name = json["nickname"].Str;
                Main.cmd.login.WXLogin(json["unionid"].Str);
            }
            else
            {
                Debug.Log("wxlogin request : HideBindWeChat");
                Main.scene.ui.pagePvp.HideBindWeChat();
                // Link path: keeps the current headicon and sends the nickname and unionid with
                // login type WXCHAT.
                Main.cmd.character.LinkWeiXin(json["nickname"].Str, Main.data.character.headicon, json["unionid"].Str, (int)DefCharacter.LoginType.WXCHAT);

            }
        }
    }

    /// <summary>
    /// Refreshes with appId and the stored refresh token only; on success it overwrites the stored
    /// tokens and expiries, and in every case it then fetches the user info.
    /// </summary>
    private IEnumerator _wxLoginRefreshUserInfo()
    {
        string refresh_token = PlayerPrefs.GetString("refresh_token");
        string openid = PlayerPrefs.GetString("openid");
        string url = "https://api.weixin.qq.com/sns/oauth2/refresh_token?" +
                    "appid=" + appId +
                    "&grant_type=refresh_token" +
                    "&refresh_token=" + refresh_token;
        WWW web = new WWW(url);
        yield return web;
        if (string.IsNullOrEmpty(web.error) && !string.IsNullOrEmpty(web.text))
        {
            Debug.Log("web text received");
            JSONObject json = JSONObject.Parse(web.text);
            PlayerPrefs.SetString("openid", json["openid"].Str);
            PlayerPrefs.SetString("access_token", json["access_token"].Str);
            PlayerPrefs.SetInt("access_token_expires_in", SystemTools.GetSystemTimestamp() + int.Parse(json["expires_in"].Str));
            PlayerPrefs.SetString("refresh_token", json["refresh_token"].Str);
            PlayerPrefs.SetInt("refresh_token_expires_in", SystemTools.GetSystemTimestamp() + 2505600);
        }
        StartCoroutine("_wxLoginGetUserInfo");
    }

    #endregion

    public Texture CheckHeadIcon(string headIcon = "1")
    {
        return Main.netResource.GetImageFromAB(headIcon);
    }

    public void GetPlayerHeadIcon(string headIcon = "1")
    {
        StartCoroutine(GetPlayerHeadIconTexture(headIcon));
    }

    private IEnumerator GetPlayerHeadIconTexture(string headIcon)
    {
        // A value containing "http:" is treated as a URL: backslashes are removed and the last
        // character is replaced by "96", so ".../0" becomes ".../96". Any other value is looked up
        // as an image in the asset bundles.
        if (headIcon.Contains("http:"))
        {
            string _url = headIcon.Replace("\\", string.Empty);
            WWW icon = new WWW(_url.Substring(0, _url.Length - 1) + "96");
            yield return icon;
            // A failed download calls nothing, so the receiver gets no texture.
            if (string.IsNullOrEmpty(icon.error) && GetHeadIcon != null)
            {
                GetHeadIcon(icon.texture);
            }
        }
        else
        {
            if (GetHeadIcon != null)
            {
                GetHeadIcon(Main.netResource.GetImageFromAB(headIcon));
            }
        }
        yield break;
    }

    public void ShowAlertWait()
    {
        if (_alertWait != null)
            return;

        _alertWait = Main.tips.AlertWait();
    }

    public void DestoryAlertWait()
    {
        if (_alertWait != null)
        {
            Destroy(_alertWait);
            _alertWait = null;
        }
    }

    #region FB
    /// <summary>
    /// Only CHINESE_TRADITIONAL sets up Facebook here; ActivateApp runs at once if FB is already
    /// initialized, otherwise in the FB.Init callback.
    /// </summary>
    private void _initFB()
    {
        if (MonoTool.languageType == langType.CHINESE_TRADITIONAL)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }

    public bool IsFBLogin()
    {
        return FB.IsLoggedIn;
    }

    public void LogOutFB()
    {
        FB.LogOut();
    }

    /// <summary>
    /// Shows the wait overlay, which _loginCallback removes whether or not the login succeeds.
    /// </summary>
    public void LoginWithFB()
    {
        ShowAlertWait();
        List<string> permissionLists = new List<string>()
			{ "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(permissionLists, _loginCallback);
    }

    //判断登陆缓存中是否有账号登陆过
    public void LoginWithFBLocal()
    {
        // A stored Facebook id logs in without the Facebook dialog. The name request is sent in
        // both cases, and _setName overwrites the character name whenever it returns.
        string fbUserId = PlayerPrefs.GetString("FBUserId", string.Empty);
        if (string.IsNullOrEmpty(fbUserId))
        {
            LoginWithFB();
        }
        else
        {
            Main.cmd.login.LoginWithFB(fbUserId);
        }
        FB.API("/me?fields=first_name", HttpMethod.GET, _setName);
    }

    private void _loginCallback(IResult result)
    {
        DestoryAlertWait();
        if (FB.IsLoggedIn)
        {
            AccessToken accessToken = AccessToken.CurrentAccessToken;
            // Storing the id lets LoginWithFBLocal skip the dialog next time.
            PlayerPrefs.SetString("FBUserId", accessToken.UserId);
            Main.cmd.login.LoginWithFB(accessToken.UserId);
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void BindWithFB()
    {
        ShowAlertWait();
        List<string> permissionLists = new List<string>()
			{ "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(permissionLists, _bindCallback);
    }

    /// <summary>
    /// Links the Facebook id to the current character through LinkWeiXin, with its name and
    /// headicon unchanged and login type FACEBOOK.
    /// </summary>
    private void _bindCallback(IResult result)
    {
        DestoryAlertWait();
        if (FB.IsLoggedIn)
        {
            AccessToken accessToken = AccessToken.CurrentAccessToken;
            PlayerPrefs.SetString("FBUserId", accessToken.UserId);

            DataCharacter character = Main.data.character;
            Main.cmd.character.LinkWeiXin(character.name, character.headicon, PlayerPrefs.GetString("FBUserId", string.Empty),
                                          (int)DefCharacter.LoginType.FACEBOOK);

            Main.scene.ui.PersonalInfo.uiSetting.BindSuccess();
        }
        else
        {
            Debug.Log("user cancel");
        }
    }

    public void InviteWithFB(string imageUrl, string linkUrl)
    {
        ShowAlertWait();
        FB.Mobile.AppInvite(new Uri(linkUrl), new Uri(imageUrl), _inviteCallback);
    }

    private void _setName(IResult result)
    {
        // Throws if the result has no first_name entry.
        Main.data.character.name = result.ResultDictionary["first_name"].ToString();
    }


    private void _inviteCallback(IAppInviteResult result)
    {
        DestoryAlertWait();
    }

    public void ShareWithFB(string title, string shareContent, string imgUrl, string linkUrl)
    {
        ShowAlertWait();
        FB.ShareLink(new Uri(linkUrl), title, shareContent, new Uri(imgUrl), _shareCallback);
    }

    private void _shareCallback(IShareResult result)
    {
        DestoryAlertWait();
    }

    /// <summary>
    /// Waits for the end of the frame so the whole frame is drawn before ReadPixels copies the
    /// screen. It then uploads the PNG with imgName as the message and shares in _startShareImg.
    /// </summary>
    IEnumerator TakeScreenshotAndShare(string imgName)
    {
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
        wwwForm.AddField("message", imgName);

        FB.API("me/photos", HttpMethod.POST, _startShareImg, wwwForm);
        Debug.Log("start upload");
    }

    void _startShareImg(IResult result)
    {
        Debug.Log("upload success and start share");
        // The id of the uploaded photo becomes both link arguments of the feed share; the fixed
        // texts are passed as they stand.
        string photoId = result.ResultDictionary["id"].ToString();

        FB.FeedShare(
                     string.Empty,
                     new Uri("https://www.facebook.com/photo.php?fbid=" + photoId),
                     "挑斗三国标题",
                     "挑斗三国内容",
                     "挑逗三国描述",
                     new Uri("https://www.facebook.com/photo.php?fbid=" + photoId),
                     string.Empty,
                     shareResult =>
            {
                Debug.Log("截图分享" + shareResult);
            }
        );
    }

    /// <summary>
    /// Unlike _initFB, this runs for every language: each resume sets up Facebook if needed and
    /// calls ActivateApp.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }


    #endregion

    /// <summary>
    /// Expects "id:price" pairs joined by '|', and ".00" is removed from each price:
    /// "a:6.00|b:30.00" gives a→"6" and b→"30". A pair without ':' or a repeated id throws; the
    /// shop page refreshes afterwards if it exists.
    /// </summary>
    public void SetShopItemPrice(string priceItem)
    {
        shopItemPriceDic = new Dictionary<string, string>();
        string[] _items = priceItem.Split('|');
        foreach (string item in _items)
        {
            string[] _tmp = item.Split(':');
            _tmp[1] = _tmp[1].Replace(".00", string.Empty);
            shopItemPriceDic.Add(_tmp[0], _tmp[1]);
        }
        if (Main.scene != null && Main.scene.ui != null)
        {
            Main.scene.ui.pageShop.ShowChargeInfo();
        }
    }

    /// <summary>
    /// Fixed offsets for NPCs "1" to "40"; z is always 0.
    /// </summary>
    private void InitNpcPos()
    {
        NpcPosDic.Add("1", new Vector3(00f, -11f, 0f));
        NpcPosDic.Add("2", new Vector3(20f, -40f, 0f));
        NpcPosDic.Add("3", new Vector3(-35f, -15f, 0));
        NpcPosDic.Add("4", new Vector3(-20f, -20f, 0f));
        NpcPosDic.Add("5", new Vector3(30f, 05f, 0f));

        NpcPosDic.Add("6", new Vector3(20f, 00f, 0f));
        NpcPosDic.Add("7", new Vector3(50f, -12f, 0f));
        NpcPosDic.Add("8", new Vector3(00f, 00f, 0f));
        NpcPosDic.Add("9", new Vector3(40f, 00f, 0f));
        NpcPosDic.Add("10", new Vector3(40f, 00f, 0f));

        NpcPosDic.Add("11", new Vector3(00f, 00f, 0f));
        NpcPosDic.Add("12", new Vector3(12f, -30f, 0f));
        NpcPosDic.Add("13", new Vector3(55f, 00f, 0f));
        NpcPosDic.Add("14", new Vector3(70f, -35f, 0f));
        NpcPosDic.Add("15", new Vector3(26f, -33f, 0f));

        NpcPosDic.Add("16", new Vector3(92f, 00f, 0f));
        NpcPosDic.Add("17", new Vector3(62f, 00f, 0f));
        NpcPosDic.Add("18", new Vector3(05f, 00f, 0f));
        NpcPosDic.Add("19", new Vector3(45f, 00f, 0f));
        NpcPosDic.Add("20", new Vector3(10f, 15f, 0f));

        NpcPosDic.Add("21", new Vector3(00f, 00f, 0f));
        NpcPosDic.Add("22", new Vector3(65f, 00f, 0f));
        NpcPosDic.Add("23", new Vector3(00f, -10f, 0f));
        NpcPosDic.Add("24", new Vector3(55f, -30f, 0f));
        NpcPosDic.Add("25", new Vector3(50f, 00f, 0f));

        NpcPosDic.Add("26", new Vector3(50f, 00f, 0f));
        NpcPosDic.Add("27", new Vector3(50f, -25f, 0f));
        NpcPosDic.Add("28", new Vector3(70f, 00f, 0f));
        NpcPosDic.Add("29", new Vector3(73f, -63f, 0f));
        NpcPosDic.Add("30", new Vector3(30f, 00f, 0f));

        NpcPosDic.Add("31", new Vector3(-38f, 0f, 0f));
        NpcPosDic.Add("32", new Vector3(0, 0, 0f));
        NpcPosDic.Add("33", new Vector3(0f, 0f, 0f));
        NpcPosDic.Add("34", new Vector3(75f, 00f, 0f));
        NpcPosDic.Add("35", new Vector3(50f, 00f, 0f));

        NpcPosDic.Add("36", new Vector3(-38f, 0f, 0f));
        NpcPosDic.Add("37", new Vector3(0, 00f, 0f));
        NpcPosDic.Add("38", new Vector3(0, 0, 0f));
        NpcPosDic.Add("39", new Vector3(75f, 0f, 0f));
        NpcPosDic.Add("40", new Vector3(50f, 0f, 0f));
    }

    public void WXLogin()
    {
        SDKApi("_WXLogin");
    }

    public void WXLink()
    {
        SDKApi("_WXLink");
    }

    public void WXShare(string _title, string _desc, string _httpurl, bool _isTimeLine)
    {
        // Sends _title, _desc, language texts 8 and 9, and _title again to the native _WXShare
        // method.
        SDKApi("_WXShare", _title, _desc, Main.config.language.GetInfoByIndex(8), Main.config.language.GetInfoByIndex(9),_title);
    }

    public void IsWXAppInstalled()
    {
        SDKApi("_IsWXAppInstalled");
    }

    /// <summary>
    /// Passes the native answer string to the login scene's WXCallback.
    /// </summary>
    public void CallbackIsWXAppInstalled(string _installed)
    {

        Main.scene.login.WXCallback(_installed);
    }

    /// <summary>
    /// Looks up the current activity on each call and calls the Java method named apiName with args
    /// as its parameters; this works only in an Android player.
    /// </summary>
    public void SDKApi(string apiName, params object[] args)
    {
        Debug.Log(apiName);
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call(apiName, args);
    }

}
