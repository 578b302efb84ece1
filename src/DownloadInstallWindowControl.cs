/*
 * Downloads an APK as soon as Url is assigned and installs it afterwards. The setter starts
 * downLoadBase.downloadApk as a coroutine, passing this object and the handler name DownFinish,
 * which receives the saved path.
 */
using UnityEngine;
using LitJson;


public class DownloadInstallWindowControl: MonoBehaviour {
    public string url;
    public DownLoadBase downLoadBase;
    public string Url
    {
        get
        {
            return url;
        }
        set
        {
            url = value;

            Download();
        }
    }

    void Download()
    {
        StartCoroutine(downLoadBase.downloadApk(url, gameObject, "DownFinish"));
    }

    void DownFinish(string path)
    {
        ExternalInterfaceUtil.InstallApk(path);
    }

    void Start () {
	}

    // Update is called once per frame
    void Update()
    { }
}
