/*
 * Holds the app's shared settings as public static fields: server address pieces, request
 * decryption values, layout reference size, scene, table, tag and GameObject names, and status
 * texts. None are constants, so any code can reassign them at runtime and every later reader sees
 * the new value. Field initializers run in declaration order when the class is first touched, and
 * the payment URLs below depend on that order.
 */
using UnityEngine;

public class GlobalStaticParameter
{
    public static bool DEBUG_FLAG = true;
    
    //数据统计key
	public static string GLOBAL_TAKINGDATA_APPID="YOUR_ANALYTICS_APP_ID";	
	
	//请求解密key值
	public static string GLOBAL_KEY = "KEY_PLACEHOLDER_";
	public static string GLOBAL_IV = "IV_PLACEHOLDER_IV_PLACEHOLDER___";
	
	//通信服务器IP
	public static string GLOBAL_TESTSERVERIP = "192.168.1.6";	
	public static string GLOBAL_LOGINSERVERIP = "203.0.113.10/approot";
	/// <summary>
	/// The query string ends at an empty a= parameter, so any text appended to this string becomes
	/// that parameter's value.
	/// </summary>
	public static string GLOBAL_LOGINSERVER_REDIRECT = "/ShiziV4Index.php?m=ShiziV4App&a=";
	
	//API通信服务器IP
	public static string GLOBAL_APISERVER_REDIRECT = "/ShiziV4Index.php?m=ShiziV4App&a=";
	
	//接口变量
	public static string GLOBAL_APIURL = "apiUrl";
	public static string GLOBAL_DECRYPTKEY = "key";
	public static string GLOBAL_DECRYPTIV = "iv";
   
    public static string GLOBAL_CHANNELS = "Android";//Windows,Android,IOS-15,IOS-16
	
	//临时解决IOS版4.1问题
	public static bool GLOBAL_IOS_PROTO = true;
	
	//适配使用
	public static float GLOBAL_RESOLUTION_HEIGHT = 768f;
	/// <summary>
	/// Together with the height this is a 4:3 reference size (1024 / 768 ≈ 1.33); both are floats
	/// so ratios taken from them don't truncate.
	/// </summary>
	public static float GLOBAL_RESOLUTION_WIDTH = 1024f;
	
	//汉字达标分
	public static float GLOBAL_MASTERY_SCORE = 150f;
	
	//新账号初始密码
	public static string GLOBAL_INIT_PASSWORD = "123456";
	
	//机构端支付宝支付
	public static string GLOBAL_PC_ALI_WEB_PAY_URL = "http://" + GLOBAL_LOGINSERVERIP + "/paycenter/sz/web/pay01pcaliweb.php";
	public static string GLOBAL_PC_ALI_BANK_PAY_URL = "http://" + GLOBAL_LOGINSERVERIP + "/paycenter/sz/web/pay02pcalibank.php";
	
	public static string GLOBAL_PC_M_ALI_BANK_PAY_URL = "http://" + GLOBAL_LOGINSERVERIP + "/paycenter/sz/web/pay04malibank.php";
	public static string GLOBAL_PC_M_ALI_WEB_PAY_URL = "http://" + GLOBAL_LOGINSERVERIP + "/paycenter/sz/web/pay05maliweb.php";
	
	//很多TAG标识
	public static string GLOBAL_TAG_MAINCAMERA = "MainCamera";
	/// <summary>
	/// Tags must match tags defined in the Unity project exactly, since tags are compared as
	/// strings; "MainCamera" is Unity's built-in camera tag.
	/// </summary>
	public static string GLOBAL_TAG_GLOBALINIT = "GlobalInit";
	public static string GLOBAL_TAG_FRONT = "Front";
	
	//版本产品号
	public static string GLOBAL_VERSION_PATH = "/apps";
	public static string GLOBAL_VERSION = "4.1";
	public static string GLOBAL_PRODUCTCODE = "SZ";//产品号
	
	public static string GLOBAL_PRODUCT_VIPCODE = "SZ01";
	
	//各个GameObject对象的对象名
	public static string GLOBAL_GAMEOBJECT_ASSETBUNDLE = "assetBundleManager";
	/// <summary>
	/// Each name must match the scene GameObject's name exactly, including case, for any lookup by
	/// name to succeed.
	/// </summary>
	public static string GLOBAL_GAMEOBJECT_DBMANAGER = "DBManager";
	public static string GLOBAL_GAMEOBJECT_SCENES = "ScenesManager";
	public static string GLOBAL_GAMEOBJECT_STUDENTINFO = "StudentInfoManager";
	public static string GLOBAL_GAMEOBJECT_DATAREQUESTAPI = "DataRequestAPIImp";
	public static string GLOBAL_GAMEOBJECT_MESSAGE = "MessageCenter";
	public static string GLOBAL_GAMEOBJECT_STATISTICSMANAGER = "StatisticsManager";
	public static string GLOBAL_GAMEOBJECT_MISSION = "MissionManager";
	public static string GLOBAL_GAMEOBJECT_JAVADATA = "JavaData";
	public static string GLOBAL_GAMEOBJECT_TIMECENTER = "TimeCenter";
	public static string GLOBAL_GAMEOBJECT_SHARE = "ShareSDK";
	public static string GLOBAL_GAMEOBJECT_LOADING = "LoadObj";
	public static string GLOBAL_GAMEOBJECT_AUDIOSOURCE = "AudioManager";
    public static string GLOBAL_GAMEOBJECT_ADVERTISEMENT = "advertisement";
    public static string GLOBAL_GAMEOBJECT_MOREPRODUCTS = "MoreProducts";
	
	//各个场景的SceneName
	public static string SCENE_MAIN = "mainScene";
	/// <summary>
	/// A scene loaded by name must use these exact strings, matching the scene names in the build.
	/// </summary>
	public static string SCENE_STUDY_CARD = "studyCard";
	public static string SCENE_STUDY_CARD_CHARACTER = "studyCard_character";
	public static string SCENE_STUDY_CARD_GAME = "studyCard_game";
	public static string SCENE_JUNIOR_STUDY = "juniorStudy";
	public static string SCENE_ASSOCIATE_CARD = "associateCard";
	public static string SCENE_ASSOCIATE_CHARACTER = "associateCard_character";
	public static string SCENE_ASSOCIATE_GAME = "associateCard_game";
	public static string SCENE_ASSOCIATE_FOLLOW = "associateCard_followRead";
	public static string SCENE_STRUCTURE_CARD = "structureCard";
	public static string SCENE_SITUATION_CARD = "situationCard";
	public static string SCENE_CHARACTERVOICE_GAME = "gameCharacterVoice";
	public static string SCENE_PHRASEVOICE_GAME = "gamePhraseVoice";
	public static string SCENE_SENTENCECHOICE_GAME = "gameSentenceChoice";
	public static string SCENE_GAME = "game";
	public static string SCENE_INTELLECT_GAME = "miniGame";
	public static string SCENE_READ = "read";
	public static string SCENE_PINYIN_STUDY = "pinyinStudy";
	public static string SCENE_REVIEW_STUDY = "reviewStudy";
	
	//相关全局变量
	public static string GLOBAL_PARAMER_NOWDAY = "nowDay";
	/// <summary>
	/// These are key names, not values; each must stay distinct so two shared values never land
	/// under the same key.
	/// </summary>
	public static string GLOBAL_PARAMER_NOWLESSON = "nowLesson";
	public static string GLOBAL_PARAMER_BOOK = "bookList";
	public static string GLOBAL_PARAMER_STUDENT_ACHIEVEMENT = "studentAchievement";
	public static string GLOBAL_NOWGAMES = "nowGames";
	public static string GLOBAL_NOWREADID = "nowReadId";
	public static string GLOBAL_NOWREADDOWNLOAD = "nowReadDownLoad";
	public static string GLOBAL_NOWREADPAGE = "nowReadPage";
	public static string GLOBAL_NOWSTUDYCHARACTERS = "nowStudyCharacters";
	public static string GLOBAL_MINIGAMEDAY = "miniGameDay";

	//各个表格名
	public static string TABLE_DAY = "sz_day";
	/// <summary>
	/// Table names are used as given, so renaming one here also requires a table with the new name
	/// in the database.
	/// </summary>
	public static string TABLE_BOOK_CHARACTER = "sz_book_character";
	public static string TABLE_READ = "sz_read";

    public static string TABLE_VERSION = "sys_product_version";

    public static string TABLE_PRODUCT_INFO = "sys_product_info";

    public static string TABLE_PRODUCT_SHOW = "sys_product_show";

    public static string TABLE_POEM_SREAD = "sz_poem_read";
	public static string TABLE_SYSTEM_MESSAGE = "sz_message";
	public static string TABLE_ACHIEVEMENT = "sz_achievement";
	public static string TABLE_PINYIN_DAY = "sz_pinyin_day";
	//拼音完善需求 恢复汉字拼音学习后
	public static string TABLE_PINYIN = "sz_pinyin";
	
	//书籍手册课程	
	public static string TABLE_LESSONS = "sz_book_lessons";

	//质量监测查询状况
	public static string DB_NO_RECORD = "没有查询到记录";
	/// <summary>
	/// Status texts kept as fields so any code comparing against them matches the exact same
	/// Chinese string.
	/// </summary>
	public static string DB_OUT_PAGE = "超出总页数";
}
