/*
 * Creates the app's shared manager objects from prefabs under Resources at Prefabs/GlobalPrefabs
 * and registers each in GlobalParameterDict under a GlobalStaticParameter key, where other classes
 * fetch them by that key. Awake keeps the screen on and then either destroys another object
 * carrying the global-init tag or calls Init. Init walks a fixed list of keys in order, and
 * InitByKey handles one key on demand. Both create a manager only when its key has no object yet,
 * so nothing already registered is created twice.
 */
using UnityEngine;

/// <summary>
/// 初始化全局游戏对象，并登记到全局池中，在全局池中其它类根据key使用。
/// </summary>
public class InitGlobalGameObject : MonoBehaviour {

    private void Awake() {
        // SleepTimeout.NeverSleep keeps the device screen from dimming or locking while the app
        // runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameObject go = GameObject.FindGameObjectWithTag(GlobalStaticParameter.GLOBAL_TAG_GLOBALINIT);//用于判断是否初始化
        // FindGameObjectWithTag returns one tagged object. If it is some other object, that object
        // is destroyed and Init is skipped in this Awake; Init runs when none is found or the one
        // found is this object.
        if (go != null && go != gameObject) {
            Destroy(go);
        } else {
            Init();
        }

    }

    /// <summary>
    /// 初始化Global/Prefabs中的代码块对象。
    /// </summary>
    public void Init() {
        //产品更多界面（会初始化很多信息）
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MOREPRODUCTS) == null) {
            // Each block looks its key up with getGameObjectValueNoCheck and creates the prefab
            // only on null, so a second call to Init fills just the keys still empty. If
            // Resources.Load finds no prefab at the path it returns null and Instantiate throws,
            // which stops the remaining blocks.
            GameObject moreProducts = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MoreProductsManager"));
            // A prefab's Awake runs inside Instantiate, before this line registers it, so during
            // its Awake it can look up managers made by earlier blocks but not itself or any later
            // ones.
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MOREPRODUCTS, moreProducts);
        }
        //后台无声音频播放对象（初化设置音频播放，创建播放对象，防止播放音频与设置播放冲突）
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE) == null) {
            GameObject muteAudioSourceManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MuteAudioSourceManager"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE, muteAudioSourceManager);
        }
        //场景管理器
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES) == null) {
            GameObject scenesManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/ScenesManager"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES, scenesManager);
        }
        //数据库管理器
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER) == null) {
            GameObject dbManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/DBManager"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER, dbManager);
        }
        //资源管理器
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ASSETBUNDLE) == null) {
            GameObject assetBundleManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/AssetBundleManager"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ASSETBUNDLE, assetBundleManager);
        }
        //消息中心
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE) == null) {
            GameObject messageCenter = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MessageCenter"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE, messageCenter);
        }
        //成就管理器
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION) == null) {
            GameObject missionManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MissionManager"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION, missionManager);
        }
        //统计管理器
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STATISTICSMANAGER) == null) {
            GameObject studentStatisticsManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/StudentStatisticsManager"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STATISTICSMANAGER, studentStatisticsManager);
        }
        //外部调用接口
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_JAVADATA) == null) {
            // The key is GLOBAL_GAMEOBJECT_JAVADATA while the prefab loaded is ExternalInterface;
            // InitByKey uses the same pairing.
            GameObject javaDataManage = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/ExternalInterface"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_JAVADATA, javaDataManage);
        }
        //时间管理器
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_TIMECENTER) == null) {
            GameObject timeCenter = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/TimeCenter"));
            // The time center is created before the student info and loading objects, so their
            // Awake can already look it up.
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_TIMECENTER, timeCenter);
        }

        //学生信息
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO) == null) {
            // IOSPayContral reads the Student from the StudentInfoManager component on the object
            // registered under this key.
            GameObject studentInfo = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/StudentInfoManager"));
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO, studentInfo);
        }
        //加载
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING) == null) {
            GameObject loading = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/LoadingObj"));
            // Needs an object tagged GLOBAL_TAG_MAINCAMERA in the open scene; if none is found,
            // maincamera is null, reading its transform throws and the loading object stays
            // unregistered.
            GameObject maincamera = GameObject.FindGameObjectWithTag(GlobalStaticParameter.GLOBAL_TAG_MAINCAMERA);
            // Setting transform.parent keeps the world position, so the loading object's local
            // position changes to keep it where the prefab put it.
            loading.transform.parent = maincamera.transform;
            // Registered only after the parenting, so a failure above leaves the key empty and a
            // later Init or InitByKey tries again.
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING, loading);
        }
        //广告
        if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ADVERTISEMENT) == null) {
            GameObject advertisement = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/AdvertisementManager"));
            // With no parent, localPosition equals the world position, so this moves the
            // advertisement object to the world origin.
            advertisement.transform.localPosition = Vector3.zero;
            GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ADVERTISEMENT, advertisement);
        }
    }

    /// <summary>
    /// 推送类型初始化。
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public GameObject InitByKey(string key) {
        // Strings compare by content with ==, so a key built at run time matches as long as its
        // characters match.
        if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_MOREPRODUCTS) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MOREPRODUCTS) == null) {
                // Each branch repeats the matching Init block, so a prefab path or extra setup
                // step changed in one place must be changed in the other to keep both the same.
                GameObject moreProducts = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MoreProductsManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MOREPRODUCTS, moreProducts);
                return moreProducts;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE) == null) {
                GameObject muteAudioSourceManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MuteAudioSourceManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE, muteAudioSourceManager);
                return muteAudioSourceManager;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES) == null) {
                GameObject scenesManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/ScenesManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES, scenesManager);
                return scenesManager;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER) == null) {
                GameObject dbManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/DBManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER, dbManager);
                return dbManager;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_ASSETBUNDLE) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ASSETBUNDLE) == null) {
                GameObject assetBundleManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/AssetBundleManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ASSETBUNDLE, assetBundleManager);
                return assetBundleManager;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE) == null) {
                GameObject messageCenter = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MessageCenter"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE, messageCenter);
                return messageCenter;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION) == null) {
                GameObject missionManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/MissionManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION, missionManager);
                return missionManager;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_STATISTICSMANAGER) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STATISTICSMANAGER) == null) {
                GameObject studentStatisticsManager = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/StudentStatisticsManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STATISTICSMANAGER, studentStatisticsManager);
                return studentStatisticsManager;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_JAVADATA) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_JAVADATA) == null) {
                GameObject javaDataManage = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/ExternalInterface"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_JAVADATA, javaDataManage);
                return javaDataManage;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_TIMECENTER) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_TIMECENTER) == null) {
                GameObject timeCenter = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/TimeCenter"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_TIMECENTER, timeCenter);
                return timeCenter;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO) == null) {
                GameObject studentInfo = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/StudentInfoManager"));
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO, studentInfo);
                return studentInfo;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING) == null) {
                // Same main-camera requirement and parenting as in Init, with registration again
                // coming after the parenting.
                GameObject loading = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/LoadingObj"));
                GameObject maincamera = GameObject.FindGameObjectWithTag(GlobalStaticParameter.GLOBAL_TAG_MAINCAMERA);
                loading.transform.parent = maincamera.transform;
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING, loading);
                return loading;
            }
        } else if (key == GlobalStaticParameter.GLOBAL_GAMEOBJECT_ADVERTISEMENT) {
            if (GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ADVERTISEMENT) == null) {
                GameObject advertisement = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/AdvertisementManager"));
                // Zeroed before registering, as in Init.
                advertisement.transform.localPosition = Vector3.zero;
                GlobalParameterDict.setGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_ADVERTISEMENT, advertisement);
                return advertisement;
            }
        }
        // Reached for unknown keys and for keys that already hold an object.
        return null;
    }

    /// <summary>
    /// Empty Unity message methods; they do nothing when Unity calls them.
    /// </summary>
    private void OnApplicationFocus() { }
    private void OnApplicationPause() { }
    private void Update() { }


}
