/*
 * Shows or hides a loading panel from the state of request and download components on a target
 * object. Each frame Update calls CheckIsLoading, which reads DataRequestBase and DownLoadBase
 * flags on target and sets IsLoading. The IsLoading setter fades the UIPanel in or out and
 * switches child 2D colliders and the car's physics. While loading, Update animates dotted text
 * for requests, or shows slider and percent progress from processNum for downloads. Close stops
 * both components and clears target, which hides the panel on the next check.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class LoadingObjContral : MonoBehaviour {
	//滚动条
	public UISlider slider;
	//字符文本
	public UILabel processText;
	//百分百进度
	public UILabel processPercent;
	//进度条的进度
	public float processNum;
	//是否正在加载
	public bool isLoading = false;
	//是否挂到全局主摄像机下
	public bool isGlobal = false;
	//目标物体
	public GameObject target;

	/// <summary>
	/// Optional object whose PolygonCollider2D and Rigidbody2D are active only while loading. When
	/// set, it is expected to carry both components.
	/// </summary>
	public GameObject car;
	//加载文字信息
	public string requestString = "数据请求中";

	//枚举，加载类型，有数据加载和文件下载
	public enum LoadingType{
		Request,
		Download
	};
	//加载类型
	public LoadingType loadType = LoadingType.Request;

	//初始时间
	private float time = 0f;

	/// <summary>
	/// 隐藏加载界面
	/// </summary>
	public void HideLoading(){
		// Clearing target is enough to hide the panel, because CheckIsLoading sets IsLoading false
		// whenever target is null.
		target = null;
	}
	/// <summary>
	/// 关闭
	/// </summary>
	public void Close(){
		// target must be set when Close is called. Each component present is stopped before the
		// panel is hidden.
		if(target.GetComponent<DataRequestBase>() != null){
			target.GetComponent<DataRequestBase>().Stop();
		}
		if(target.GetComponent<DownLoadBase>() != null){
			target.GetComponent<DownLoadBase>().Stop();
		}
		IsLoading = false;
		HideLoading();
	}
	/// <summary>
	/// 设置是否正在加载
	/// </summary>
	/// <value><c>true</c> if is loading; otherwise, <c>false</c>.</value>
	public bool IsLoading{
			get{
				return isLoading;
			}
			// Every assignment reapplies alpha and collider state, even when the value is
			// unchanged.
			set{
				isLoading = value;
				if(value){
					this.gameObject.GetComponent<UIPanel>().alpha = 1f;
					if(GetComponentInChildren<BoxCollider2D>() != null){
						GetComponentInChildren<BoxCollider2D>().enabled = true;
					}
					if(GetComponentInChildren<CircleCollider2D>() != null){
						GetComponentInChildren<CircleCollider2D>().enabled = true;
					}
				if(car != null){
						car.GetComponent<PolygonCollider2D>().enabled = true;
						car.rigidbody2D.isKinematic = false;
					}
				}else{
					this.gameObject.GetComponent<UIPanel>().alpha = 0f;
					if(car != null){
						car.rigidbody2D.isKinematic = true;
						car.GetComponent<PolygonCollider2D>().enabled = false;
					}
					if(GetComponentInChildren<BoxCollider2D>() != null){
						GetComponentInChildren<BoxCollider2D>().enabled = false;
					}
					if(GetComponentInChildren<CircleCollider2D>() != null){
						GetComponentInChildren<CircleCollider2D>().enabled = false;
					}
				}
			}
	}
	/// <summary>
	/// 检查目标是否还在加载
	/// </summary>
	private void CheckIsLoading(){
		// With only a request component, isShowLoading false always hides the panel. Otherwise it
		// shows while requesting, and afterwards it stays shown unless isHiddeWhenRet is set.
		if(target != null){
			IsLoading = false;
			DataRequestBase dataRequest = target.GetComponent<DataRequestBase>();
			DownLoadBase downLoad = target.GetComponent<DownLoadBase>();
			if(dataRequest != null && downLoad == null){
				if(dataRequest.isShowLoading == false){
					IsLoading = false;
				}else{
					if(dataRequest.isRequesting){
						IsLoading = true;
					}else{
						//判断是否请求调节隐藏加载条件
						if(dataRequest.isHiddeWhenRet){
							IsLoading = false;
						}else{
							IsLoading = true;
						}
					}
				}
			}else if(dataRequest == null && downLoad != null){
				// With only a download component, isShowLoading is not consulted: any active
				// download or load shows the panel.
				if(downLoad.isDownloading || downLoad.isLoading){
					IsLoading = true;
				}else{
					IsLoading = false;
				}
			}else if(dataRequest != null && downLoad != null){
				// When both components exist, the request's isShowLoading false hides the panel.
				// Otherwise an active request shows it. After the request, a running download
				// shows it only if the download's isShowLoading is set.
				if(dataRequest.isShowLoading == false && downLoad.isShowLoading == false){
					IsLoading = false;
				}else{
					if(dataRequest.isRequesting){
						if(dataRequest.isShowLoading == false){
							IsLoading = false;
						}else{
							IsLoading = true;
						}
					}else{
						if(dataRequest.isShowLoading == false){
							IsLoading = false;
						}else{
							if(downLoad.isLoading == false && downLoad.isDownloading == false){
								//判断是否请求调节隐藏加载条件
								if(dataRequest.isHiddeWhenRet){
									IsLoading = false;
								} else if(dataRequest.isHiddeWhenRet == false){
									IsLoading = true;
								}
							}else{
								if(downLoad.isLoading || downLoad.isDownloading){
									if(downLoad.isShowLoading){
										IsLoading = true;
										//改变请求状态为true
										dataRequest.isHiddeWhenRet = true;
									}else{
										IsLoading = false;
									}
								}
							}
						}
					}
				}
			}
		}else{
			IsLoading = false;
		}
	}
	// Use this for initialization
	void Start () {
		//初始化界面碰撞器
		if(car != null){
			// Starts in the hidden physics state, so the colliders and the car stay inert until
			// the first load shows the panel.
			car.rigidbody2D.isKinematic = true;
			car.GetComponent<PolygonCollider2D>().enabled = false;
		}
		if(GetComponentInChildren<BoxCollider2D>() != null){
			GetComponentInChildren<BoxCollider2D>().enabled = false;
		}
		if(GetComponentInChildren<CircleCollider2D>() != null){
			GetComponentInChildren<CircleCollider2D>().enabled = false;
		}
	}
	// Update is called once per frame
	void Update () {
		CheckIsLoading();
		if(isGlobal){
			// With isGlobal, the panel is reparented under the main-camera-tagged object every
			// frame. Its scale is then reset to one, because the parent setter keeps world scale
			// by changing local scale.
			GameObject gameObject = GameObject.FindGameObjectWithTag(GlobalStaticParameter.GLOBAL_TAG_MAINCAMERA);
			this.transform.parent = gameObject.transform;
			this.transform.localScale = Vector3.one;
		}

		if(isLoading){
			if(loadType == LoadingType.Request){
				if(processText != null){
					// For example, time 0.25 shows one dot, 0.45 two dots and 0.8 three dots. At 1
					// or more it resets to 0 before deltaTime is added. Values exactly at 0.3 or
					// 0.6 match no branch and leave the text as it was.
					if(time >= 1){
						time = 0;
					}
					time += Time.deltaTime;
					if(time > 0 && time < 0.3f){
						processText.text =requestString + ".";
					}
					if(time > 0.3f && time < 0.6f){
						processText.text =requestString + "..";
					}
					if(time > 0.6f && time < 1f){
						processText.text =requestString + "...";
					}
				}
				//隐藏数据请求的滚动条
				if(slider != null){
					slider.value = 0f;
				}
				//下载信息的100%显示
				if(processPercent != null){
					processPercent.text = "0%";
				}
			}else{
				//滚动条进度
				if(slider != null){
					slider.value = processNum;
					// The slider is clamped to 1. processNum itself is clamped only when
					// processPercent is set.
					if(slider.value > 1f){
						slider.value = 1f;
					}
				}
				//下载信息的100%显示
				if(processPercent != null){
					processPercent.gameObject.SetActive(true);
					if(processNum >=1f){
						processNum = 1f;
					}
					// For example, processNum 0.457 gives FloorToInt(45.7) = 45, shown as "45%".
					processPercent.text = Mathf.FloorToInt(processNum*100) + "%";
				}
			}
		}
		
	}
}
