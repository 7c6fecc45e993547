/*
 * Creates the tutorial prefab once, runs its initialization as a coroutine on this component, and
 * later tears it down through the tutorial's own destroy step before destroying its object.
 */
using SollavoTutorial.Playing;
using System;
using UnityEngine;

public class TutorialSetupper : MonoBehaviour
{
    public TutorialMain PrefabTutorial;

    public TutorialMain.PHASE StartPhase;

    /// <summary>
    /// [RO]
    /// </summary>
    public bool IsTutorialEnd
    {
        get
        {
            // Reports finished while no tutorial exists, so callers before Run see true.
            return _Tutorial == null ? true : _Tutorial.IsTutorialEnd;
        }
    }

    private bool _IsTutorialEnd = false;
    private bool _IsInitialized = false;

    private TutorialMain _Tutorial = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初期化。
    /// </summary>
    private void _Initialize(Action initCallback, Action endCallback)
    {
        _Tutorial = Util.Instantiate(PrefabTutorial);

        /// コルーチンは、動的にアクティブを切り替えたオブジェクトで動かない。
        /// だから、常にチュートリアル・オブジェクトを回しておき、チュートリアルが終了していてもコルーチンでなく通常の処理にして return する。
        StartCoroutine(_Tutorial.Initialize(StartPhase, initCallback, endCallback));

        // Once set, later Run calls do nothing, so the first call's phase and callbacks stay in
        // effect.
        _IsInitialized = true;
    }

    /// <summary>
    /// 実行
    /// </summary>
    public void Run(Action initCallback, Action endCallback)
    {
        if (!_IsInitialized)
        {
            _Initialize(initCallback, endCallback);
        }
    }

    public void MyDestroy(Action callback)
    {
        // Needs Run to have created the tutorial; its object is destroyed only after the tutorial
        // signals completion, then the caller is notified.
        _Tutorial.MyDestroy(() =>
        {
            Util.Destroy(_Tutorial.gameObject);

            callback();
        });
    }
}
