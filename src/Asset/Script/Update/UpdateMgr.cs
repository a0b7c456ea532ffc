/*
 * Drives the startup update sequence and reports its progress on the first UILabel found in the
 * scene. On device it first unpacks bundled assets if this is a first install, then checks the
 * version. Depending on the result it either goes straight on, checks files against an MD5 list
 * and downloads what differs, or shows an expired-version link. While assets are being released or
 * decompressed, Update polls the shared progress values every frame. Every successful path ends in
 * EndUpdate, which creates a GameObject carrying Initialization.
 */
#region using

using System;
using System.Timers;
using UnityEngine;
using Asset.Script.Core;
using Asset.Script.Net;
using Asset.Script.Update;
using Debug = UnityEngine.Debug;
using Directory = System.IO.Directory;
using File = System.IO.File;
using FileInfo = System.IO.FileInfo;
using Path = System.IO.Path;
using UObject = UnityEngine.Object;
#endregion

namespace Asset.Script.Update
{
    /// <summary>
    /// Singleton component whose Start kicks off the update flow as soon as it enters a scene.
    /// </summary>
    public class UpdateMgr : MonoBehaviour
    {
        /// <summary>
        /// Cached on the first TryShowMsg call that finds a label.
        /// </summary>
        private UILabel _msgLabel;

        private static UpdateMgr _instance;
        public static UpdateMgr Instance
        {
            get
            {
                // AddComponent runs Awake right away, and Awake assigns _instance, so the getter
                // returns the new component.
                if (null == _instance)
                {
                    GameObject go = new GameObject();
                    go.AddComponent<UpdateMgr>();
                    go.name = typeof(UpdateMgr).Name;
                }
                return _instance;
            }
        }

        #region MonoBehaviour functions

        /// <summary>
        /// A second instance removes only its own component, not its GameObject, so _instance keeps
        /// pointing at the first one.
        /// </summary>
        void Awake()
        {
            if (null != _instance)
            {
                UObject.Destroy(this);
            }
            else
            {
                _instance = this;
            }
        }

        void Start()
        {
            BeginUpdate();
        }

        void Update()
        {
            // Progress values below zero are not shown. If both are non-negative, the
            // decompression message is written last and is the one displayed that frame.
            if (Singleton<ReleaseStreamingAssets>.Instance.ReleaseProgress >= 0)
            {
                TryShowMsg("正在释放文件" + (int)Singleton<ReleaseStreamingAssets>.Instance.ReleaseProgress + "%");
            }
            if (Singleton<ReleaseStreamingAssets>.Instance.DecompressionProgress >= 0)
            {
                TryShowMsg("正在解压文件" + (int)Singleton<ReleaseStreamingAssets>.Instance.DecompressionProgress + "%");
            }
        }

        #endregion

        void BeginUpdate()
        {
			TryShowMsg("正在加载配置");

			// In the editor, release, version check and file repair are all skipped and
			// initialization starts at once.
			if (Application.isEditor)
			{
				EndUpdate();
			}
			else
			{

                // The check is wrapped in an action so it can run either immediately or after the
                // first-install asset release has finished.
                Action checkVersionAction = () =>
                    {
                        Singleton<CheckVersion>.Instance.Check(this, (state) =>
                        {
                            // The flow stops here with only the message; nothing in this method
                            // checks again.
                            if (state == CheckVersion.CheckState.NetworkError)
                            {
                                TryShowMsg("[FF0707]获取配置失败，请检查您的网络[-]");
                            }
                            else if (state == CheckVersion.CheckState.NoUpdate)
                            {
                                Debug.Log("无需更新,当前版本：" + Singleton<CheckVersion>.Instance.LocalVersion());
                                EndUpdate();
                            }
                            else if (state == CheckVersion.CheckState.NeedUpdate)
                            {
                                // The MD5 list is fetched in a coroutine on this component, and
                                // its callback compares it against the resource server root.
                                StartCoroutine(Singleton<CheckVersion>.Instance.GetMD5List(Singleton<UpdateConfig>.Instance.MD5Url, (md5list) =>
                                {
                                    //修复
                                    var fixState = Singleton<FixFile>.Instance.Fix(Singleton<UpdateConfig>.Instance.ResServerRoot, md5list);

                                    if (fixState == FixFile.State.NeedFix)
                                    {
                                        // The handlers are attached after Fix has returned. Only
                                        // the all-success handler continues to EndUpdate; a
                                        // failure leaves the error message on screen.
                                        Singleton<FixFile>.Instance.Download.m_OnAllSuccess += (url, dest) =>
                                        {
                                            Debug.Log("更新配置完成,当前版本：" + Singleton<CheckVersion>.Instance.LocalVersion());
                                            EndUpdate();
                                        };
                                        Singleton<FixFile>.Instance.Download.m_OnFailed += (url, dest) =>
                                        {
                                            Debug.Log("更新文件出现异常");
                                            TryShowMsg("更新配置出现异常，请检查您的网络");
                                        };
                                        Singleton<FixFile>.Instance.Download.m_OnSuccess += (url, dest) =>
                                        {
                                            // The ratio of finished to total downloads becomes a
                                            // percentage, e.g. CurProgress 3 of Total 12 gives
                                            // 0.25, then 25, shown as 25%.
                                            float pro = Singleton<FixFile>.Instance.Download.CurProgress / (float)Singleton<FixFile>.Instance.Download.Total;
                                            pro = pro * 100;

                                            TryShowMsg("正在加载配置" + (int)pro + "%");
                                        };
                                    }
                                    else if (fixState == FixFile.State.NoNeedFix)
                                    {
                                        EndUpdate();
                                    }
                                    else if (fixState == FixFile.State.Fixing)
                                    {
                                        // Only a log line is written, so EndUpdate is not reached
                                        // from this branch.
                                        Debug.Log("正在修复中");
                                    }

                                }));

                            }
                            else if (state == CheckVersion.CheckState.NeedResetup)
                            {
                                // Each platform gets its own download address, which is then
                                // embedded in label markup as a clickable underlined link.
                                string url = null;
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                    url = "https://www.game-vendor.example/download.html";
                                }
                                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                                {
                                    url = "https://itunes.apple.com/us/app/3d%E7%8B%BC%E4%BA%BA%E6%9D%80/id0000000000?l=zh&ls=1&mt=8";
                                }
                                else
                                {
                                    url = "https://www.game-vendor.example/download.html";
                                }

                                TryShowMsg("[url="+url+"][u]版本已过期，点击更新最新版本[/u][/url]");
                            }
                        });
                    };
                // On first install, assets must be released before the version can be checked;
                // ReleaseAssets runs the check from its completion callback.
                if (Singleton<ReleaseStreamingAssets>.Instance.IsFirstSetup)
                {
                    Debug.Log("首次安装，释放资源");

                    Singleton<ReleaseStreamingAssets>.Instance.ReleaseAssets(this,
                        () =>
                        {
                            checkVersionAction();
                        });
                }
                else
                {
                    checkVersionAction();
                }

			}

        }

        /// <summary>
        /// Hands control to Initialization and clears the status text; the update flow calls this
        /// once per successful path.
        /// </summary>
        void EndUpdate()
        {
            GameObject go = new GameObject();
			go.AddComponent<Initialization>();

			TryShowMsg(string.Empty);
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so the GameObject
        /// takes the class name.
        /// </summary>
        void Reset()
        {
            gameObject.name = GetType().Name;
        }

        /// <summary>
        /// A missing label is not an error: the text is dropped, and the lookup is repeated on
        /// later calls until a label exists.
        /// </summary>
        void TryShowMsg(string str)
        {
            if (null == _msgLabel)
            {
                _msgLabel = FindObjectOfType<UILabel>();
            }

            if (null != _msgLabel)
            {
                _msgLabel.text = str;
            }
        }
    }
}
