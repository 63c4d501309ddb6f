/*
 * Plays flipbook animations on a Unity object by swapping the main texture of intObject's shared
 * material once per animation frame. The frames come from a list of main sequences, a list of
 * interactive sequences and one trigger sequence. Update turns elapsed time into a frame index and
 * draws it through the PlayMethod delegate, which the start methods point at the main or the
 * interactive list. On each sequence's last frame, DoNext picks the next main sequence, or returns
 * to the main sequences after an interactive one. Clicks and ReceiveTriggered start the
 * interactive sequence, and per-sequence audio is set on an AudioSource that SetAudio fetches or
 * adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
/// <summary>
/// With ExecuteInEditMode, Update also runs in the editor. Nothing animates there unless
/// playInfo.doAnimate is set, because Start's isPlaying check skips audio setup and autoplay
/// outside play mode.
/// </summary>
[System.SerializableAttribute()]
[ExecuteInEditMode()]
public class DM_object : MonoBehaviour
{
    public bool clickableAfterShow = true;
    /// <summary>
    /// Gates every Dbg message, so failures that are only reported through Dbg are silent when this
    /// is off.
    /// </summary>
    public bool debug;
    public int object_ID;
    public string object_name = string.Empty;
    /// <summary>
    /// Start of the current playback in frame units (Time.time * fps). Update subtracts it, so
    /// frame 0 lines up with the moment playback was last restarted.
    /// </summary>
    float resetTime;
    /// <summary>
    /// Reset to 0 by StartFirstPlay and both StartMain overloads. Raised by one on each ReTime and
    /// each SetInteractive.
    /// </summary>
    public int playedTimes;
    public bool clicked;
    public bool useTriger;
    public bool playOnce;
    public bool playOnceInter;
    public bool playOnceTrigger;
    public bool playOnceMain;
    /// <summary>
    /// Frames per second for Update's frame index. TestPlay does not read it.
    /// </summary>
    public int fps   = 25;
    public bool interactive;
    public int mainLoops = 1;
    public List<FrameSequence> mainLoop;
    public int intrLoops;
    public List<FrameSequence> intrLoop;
    public FrameSequence trigLoop = new FrameSequence();
    public GameObject intObject;
    public AudioSource player;
    public bool sameLoopAudio = true;
    public bool sameLoopAudioInter = true;
    public bool autoPlay = true;
    public plInfo playInfo = new plInfo();
    public bool interactOnClick = true;
    public bool triggerOnClick;
    public bool triggerPlay;
    public bool triggerPlayed;
    public bool autoTrigger;
    public float autoTime = 0.1f;
    public bool hidden;
    public TargetKind afterPlay;
    /// <summary>
    /// Kept parallel to mainLoop, index for index, by TryAddMainLoop and TryRemoveMainLoop;
    /// scrollPos_i does the same for intrLoop.
    /// </summary>
    public List<Vector2> scrollPos_m;
    public List<Vector2> scrollPos_i;
    public Vector2 scrollPos_t;
    public bool showMainLoop;
    public bool showIntrLoop;
    public bool showTrigLoop;
    public bool showPreview;
    public bool showObjOpts;
    public AudioClip mainAudio;
    public AudioClip intrAudio;
    public AudioClip trigAudio;
    public int relFrame;
    public int preFrame;
    public bool scrub;
    public bool basicSetupDone;
    public bool arraySetupDone;
    public string animationPlaying = string.Empty;
    public bool main_collapse;
    public bool intr_collapse;
    /// <summary>
    /// Update calls this through AddFrame for every frame it draws. Reassigning it switches which
    /// sequence list the frames come from, without touching the timing state.
    /// </summary>
    public System.Action<int> PlayMethod;
    public float aScale = 1f;
    public float aSize_x = 1f;
    public float aSize_y = 1f;
    /// <summary>
    /// Positions 2 to 5 match the trigOpt cases that CheckTriggers acts on.
    /// </summary>
    string[] triggerOptions = new string[] {            "None",            "Trigger Other",            "Send Message",            "Message (comment)",            "Animation Start",            "Debug Log"};
    /// <summary>
    /// Positions match main_playmode in DoNext: 0 advances in order and wraps, 1 picks at random, 2
    /// advances and stops after the last sequence.
    /// </summary>
    public string[] playModes = new string[] {            "Loop 123",            "Loop Rand",            "One Shot"};
    public int main_playmode;
    public int intr_playmode;
    /// <summary>
    /// Positions match FrameSequence.MessageType in case 3 of CheckTriggers. "id" sends object_ID,
    /// while "int" and "float" parse trigVal.
    /// </summary>
    public string[] msgtypes = new string[] {            "id",            "int",            "float",            "string"};
    public int msgtype;
    public string[] trigtipe = new string[] {            "onFrame",            "onFirst",            "onLast"};
    /// <summary>
    /// Positions match audiomode_m and audiomode_i. 0 leaves the clip as it is, 1 uses the shared
    /// oneclip with audioVol, and 2 uses each sequence's own sound and Volume.
    /// </summary>
    public string[] audiomodes = new string[] {            "none",            "one for all",            "separate"};
    public int audiomode_m;
    public int audiomode_i;
    public AudioClip oneclip_m;
    public AudioClip oneclip_i;
    /// <summary>
    /// Percent values scaled by 0.01 when applied, so 90 gives an AudioSource volume of 0.9.
    /// </summary>
    public int audioVol_m = 90;
    public int audioVol_i = 90;
    public bool alphaDependant;
    public MeshRenderer objMesh;
    public bool hideOnStart;
    public hider hideObject;
    /// <summary>
    /// Last frame index passed to CheckTriggers. It keeps a trigger from firing again while several
    /// Updates land on the same frame. Starting at -1 lets frame 0 fire on the first pass.
    /// </summary>
    public int chkd = -1;
    /// <summary>
    /// Gives PlayMethod a target before any start method runs.
    /// </summary>
    public DM_object (){
        PlayMethod = AddFrame_main;
    }

    /// <summary>
    /// Works only in play mode. With hideOnStart, the mesh is hidden and clicks are disabled, and
    /// audio setup and autoplay are skipped. Otherwise the "before" hiding rule is applied and
    /// SetAudio may start playback.
    /// </summary>
    public virtual void  Start (){
        if (Application.isPlaying){
            if (hideOnStart)            HideObject();
            else            {
                CheckHiddingStatus("start");
                SetupPlayInfoClass();
            }
        }
    }

    /// <summary>
    /// Skipped under hideOnStart, so a hidden-on-start object stays hidden when re-enabled.
    /// </summary>
    public virtual void  OnEnable (){
        if (!hideOnStart)        ShowObject();
    }

    public virtual void  SetupPlayInfoClass (){
        SetAudio();
    }

    /// <summary>
    /// Does not reset resetTime, so callers follow it with ReTime or set resetTime themselves.
    /// Otherwise frame timing continues from the previous start.
    /// </summary>
    public virtual void  SetPLayInfo ( int aniID, int fPos, int lgt  ){
        playInfo.doAnimate = true;
        playInfo.animID = aniID;
        playInfo.framePos = fPos;
        playInfo.frameNums = lgt;
    }

    /// <summary>
    /// Reuses an AudioSource already on the object or adds one. It then applies main sequence 0's
    /// audio settings before any autoplay.
    /// </summary>
    public virtual void  SetAudio (){
        Dbg("setting audio files","SetAudio");
        player = ((AudioSource)gameObject.GetComponent(typeof(AudioSource)));
        if ((player == null))        player = ((AudioSource)gameObject.AddComponent(typeof(AudioSource)));
        player.playOnAwake = false;
        player.audio.rolloffMode = AudioRolloffMode.Linear;
        SetMainAudio(0);
        if (autoPlay)        StartFirstPlay();
    }

    /// <summary>
    /// Keeps whatever animID playInfo already holds, unlike StartMain, which resets it to 0.
    /// </summary>
    public virtual void  StartFirstPlay (){
        Dbg("starting first play","StartFirstPlay");
        resetTime = Time.time * fps;
        playedTimes = 0;
        playInfo.frameNums = mainLoop[playInfo.animID].frames.Length;
        PlayMethod = AddFrame_main;
        playInfo.doAnimate = true;
        player.Play();
    }

    public virtual void  Update (){
        if (playInfo.doAnimate){
            // Example: fps 25 and a restart at Time.time 2.0 give resetTime 50. At Time.time 2.5,
            // 62.5 - 50 = 12.5 truncates to 12, and with 10 frames 12 % 10 = 2.
            int varFrame = ((int)(Time.time*fps-resetTime));
            varFrame %= playInfo.frameNums;
            playInfo.framePos = varFrame;
            // framePos is 1-based; in the example it becomes 3.
            playInfo.framePos++;
            int uIndex = (varFrame)%playInfo.frameNums;
            AddFrame(uIndex);
            // Counts 1-based, so the value is 100 only on the last index. With 10 frames, index 9
            // gives 10 / 10 * 100 = 100.
            playInfo.percentage = ((int)(CalculatePercentage((uIndex+1),playInfo.frameNums)));
            if (playInfo.percentage == 100){
                playInfo.doAnimate = false;
                // DoNext runs unless playOnce is set during an interactive sequence, which leaves
                // the object on its last frame. CheckPlayOnces is true when any of its three flags
                // is set. CalculatePercentage returns, for example, 30 for 3 of 10.
                if (!playOnce){                    DoNext();                }                else if (!interactive){                    DoNext();                }            }        }    }    public virtual bool  CheckPlayOnces (){        bool check = false;        if (playOnceInter){            check = true;        }        if (playOnceTrigger){            check = true;        }        if (playOnceMain){            check = true;        }        return check;    }    public virtual float  CalculatePercentage ( float act, float max  ){
        return act / max * 100;
    }

    public virtual void  AddFrame ( int i  ){
        PlayMethod(i);
    }

    /// <summary>
    /// Draws from the main sequence chosen by playInfo.animID and runs that sequence's frame
    /// trigger. AddFrame_interactive does the same for intrLoop.
    /// </summary>
    public virtual void  AddFrame_main ( int i  ){
        intObject.renderer.sharedMaterial.mainTexture = mainLoop[playInfo.animID].frames[i];
        animationPlaying = "main";
        CheckTriggers(mainLoop[playInfo.animID],playInfo.animID,i);
    }

    public virtual void  AddFrame_interactive ( int i  ){
        intObject.renderer.sharedMaterial.mainTexture = intrLoop[playInfo.animID].frames[i];
        animationPlaying = "interactive";
        CheckTriggers(intrLoop[playInfo.animID],playInfo.animID,i);
    }

    /// <summary>
    /// Unlike the main and interactive variants, this does not run CheckTriggers.
    /// </summary>
    public virtual void  AddFrame_trigger ( int i  ){
        intObject.renderer.sharedMaterial.mainTexture = trigLoop.frames[i];
        animationPlaying = "trigger";
    }

    /// <summary>
    /// Acts when trigOpt is above 0 and fr equals the sequence's onFrame, and only once per frame
    /// because of chkd. trigOpt values with no case here do nothing.
    /// </summary>
    public virtual void  CheckTriggers ( FrameSequence sqv, int id, int fr ){
        if ((chkd != fr)){
            if (((sqv.trigOpt > 0) 
                        && (fr == sqv.onFrame))){
                switch (sqv.trigOpt){
                    case 2:
                    {
                        sqv.trigObj.SendMessage(sqv.trigMsg);
                        break;
                    }
                    case 3:
                    {
                        switch (sqv.MessageType){
                            case 0:
                            {
                                sqv.trigObj.SendMessage(sqv.trigMsg,object_ID);
                                break;
                            }
                            case 1:
                            {
                                // int.Parse throws on text that is not an integer, and the
                                // exception leaves Update; float.Parse below behaves the same.
                                int intValue = int.Parse(sqv.trigVal);
                                sqv.trigObj.SendMessage(sqv.trigMsg,intValue);
                                break;
                            }
                            case 2:
                            {
                                float floatValue = float.Parse(sqv.trigVal);
                                sqv.trigObj.SendMessage(sqv.trigMsg,floatValue);
                                break;
                            }
                            case 3:
                            {
                                sqv.trigObj.SendMessage(sqv.trigMsg,sqv.trigVal);
                                break;
                            }
                            default:
                            {
                                Dbg(String.Concat("unknown message type selected?, type=", sqv.MessageType),"CheckTriggers");
                                break;
                            }
                        }
                        break;
                    }
                    case 4:
                    {
                        {
                            // Plays the clip named by trigVal on trigObj's Animation. A missing
                            // component is reported only through Dbg.
                            Animation ani_var = ((Animation)sqv.trigObj.GetComponent(typeof(Animation)));
                            if ((ani_var == null))
                            {
                                Dbg("You Miss animation component on this object","CheckTriggers");
                            }
                            else
                            {
                                ani_var.Play(sqv.trigVal);
                            }
                            break;
                        }
                    }
                    case 5:
                    {
                        {
                            Dbg(sqv.trigMsg,"CheckTriggers");
                            break;
                        }
                    }
                }
            }
        }
        // Updated on every call, matched or not, so the next call for the same index is skipped.
        chkd = fr;
    }

    /// <summary>
    /// v selects the list: 2 is the trigger sequence, 0 is main and any other value is interactive.
    /// id is ignored for the trigger sequence. No triggers run, and neither PlayMethod nor the
    /// timing state change.
    /// </summary>
    public virtual void  TestAddFrame ( int i, int v, int id  ){
        if ((v == 2)){
            intObject.renderer.sharedMaterial.mainTexture = trigLoop.frames[i];
            animationPlaying = "trigger";
        }
        else {
            if ((v == 0)){
                intObject.renderer.sharedMaterial.mainTexture = mainLoop[id].frames[i];
                animationPlaying = "main";
            }
            else {
                intObject.renderer.sharedMaterial.mainTexture = intrLoop[id].frames[i];
                animationPlaying = "interactive";
            }
        }
    }

    /// <summary>
    /// Counter rises 25 per second of real time whatever fps is set, with one step per frame, and
    /// stops once it reaches fr. At 50 frames per second each step is 0.5.
    /// </summary>
    public virtual IEnumerator  TestPlay ( int v, int id, int fr  ){
        float i = 0;
        while ((i < fr)){
            TestAddFrame(UnityBuiltins.parseInt(i),v,id);
            i += (25 * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Runs when a sequence finishes. In main mode it chooses the next main sequence per
    /// main_playmode; after an interactive sequence it returns to main sequence 0.
    /// </summary>
    public virtual void  DoNext (){
        if (!interactive){
            if (main_playmode == 0)
            {
                playInfo.animID = SetPlayNext(playInfo.animID);
                SetMainAudio(playInfo.animID);
                ReTime();
            }
            else
            {
                if (main_playmode == 1)
                {
                    playInfo.animID = SetPlayRand();
                    SetMainAudio(playInfo.animID);
                    ReTime();
                }
                else
                {
                    if (main_playmode != 2)
                    {
                            Dbg("unknown play mode","DoNext");
                            return;
                    }
                    
                    // One shot example: with 3 main sequences, animID goes 0, 1, 2 and playback
                    // stops after 2.
                    if ((mainLoop.Count - 1) != playInfo.animID)
                    {
                            playInfo.animID = SetPlayNext(playInfo.animID);
                        SetMainAudio(playInfo.animID);
                        ReTime();
                            return;
                    }
                    
                    {
                            Dbg("break animation here, it is one shot","DoNext");
                            playInfo.doAnimate = false;
                            return;
                    }
                }
            }
        }
        else
        {
                PlayMainAgain();
        }
    }

    /// <summary>
    /// Wraps to 0 after the last index, so with 3 sequences 2 becomes 0.
    /// </summary>
    public virtual int SetPlayNext ( int pinfo ){
        var next = pinfo;
        // Random.Range with integers excludes the maximum, giving an index from 0 to Count - 1.
        // PlayMainAgain leaves interactive mode and restarts main sequence 0 from its first frame.
        if ((pinfo < (mainLoop.Count - 1))){            next++;        }        else{            next = 0;        }        return next;    }    public virtual int SetPlayRand (){        return UnityEngine.Random.Range(0,mainLoop.Count);    }    public virtual void  PlayMainAgain (){
        interactive = false;
        // Sets animID to 0 before SetMainAudio reads it, so the audio matches sequence 0.
        SetPLayInfo(0,0,mainLoop[0].frames.Length);
        SetMainAudio(playInfo.animID);
        PlayMethod = AddFrame_main;
        ReTime();
    }

    /// <summary>
    /// Always stops the player but never starts it; ReTime and the start methods call Play. In mode
    /// 1 the loop flag comes from sequence 0, not sequence i.
    /// </summary>
    public virtual void  SetMainAudio ( int i  ){
        player.Stop();
        if ((audiomode_m == 1)){
            player.clip = oneclip_m;
            CheckMainLoop(0);
            player.volume = (audioVol_m * 0.01f);
        }
        else {
            if ((audiomode_m == 2)){
                player.clip = mainLoop[i].sound;
                CheckMainLoop(i);
                player.volume = (mainLoop[i].Volume * 0.01f);
            }
        }
    }

    /// <summary>
    /// oneShot sequences turn looping off so their clip plays once per start.
    /// </summary>
    public virtual void  CheckMainLoop ( int i  ){
        if (mainLoop[i].oneShot){
            player.loop = false;
        }
        else {
            player.loop = true;
        }
    }

    /// <summary>
    /// Does nothing with an empty intrLoop, not even stopping the current clip.
    /// </summary>
    public virtual void  SetInteractiveAudio ( int i  ){
        if ((intrLoop.Count > 0)){
            player.Stop();
            if ((audiomode_i == 1)){
                player.clip = oneclip_i;
                CheckInterLoop(0);
                player.volume = (audioVol_i * 0.01f);
            }
            else {
                if ((audiomode_i == 2)){
                    player.clip = intrLoop[i].sound;
                    CheckInterLoop(i);
                    player.volume = (intrLoop[i].Volume * 0.01f);
                }
            }
        }
    }

    public virtual void  CheckInterLoop ( int i  ){
        if ((intrLoop.Count > 0)){
            if (intrLoop[i].oneShot){
                player.loop = false;
            }
            else {
                player.loop = true;
            }
        }
        else {
            Dbg("interactive loop is empty","CheckInterLoop");
        }
    }

    /// <summary>
    /// Copies intrLoop[0].size x and y into the position and width and height into localScale,
    /// keeping z. Each axis is written back separately because Vector3 is a value copy.
    /// </summary>
    public virtual void  ReSize (){
        Dbg("resizing","ReSize");
        Vector3 varPosX = transform.position;
        varPosX.x = intrLoop[0].size.x;
        transform.position = varPosX;
        Vector3 varPosY = transform.position;
        varPosY.y = intrLoop[0].size.y;
        transform.position = varPosY;
        Vector3 varScaleX = transform.localScale;
        varScaleX.x = intrLoop[0].size.width;
        transform.localScale = varScaleX;
        Vector3 varScaleY = transform.localScale;
        varScaleY.y = intrLoop[0].size.height;
        transform.localScale = varScaleY;
    }

    /// <summary>
    /// Restarts the frame clock at the current time for the current animID and starts audio. The
    /// animID must index mainLoop.
    /// </summary>
    public virtual void  ReTime (){
        resetTime = Time.time * fps;
        playedTimes++;
        playInfo.frameNums = mainLoop[playInfo.animID].frames.Length;
        playInfo.doAnimate = true;
        player.Play();
    }

    /// <summary>
    /// Ignored while interactOnClick is off or an earlier click is still being handled. With
    /// useTriger on, clicks never start the interactive sequence while autoTrigger is set.
    /// </summary>
    public virtual void  RegisterMouseClick (){
        if ((interactOnClick && !clicked)){
            // With useTriger on, a trigger-on-click object that has not yet triggered ignores the
            // click; clicked is set only when the interactive sequence starts.
            if (!useTriger){                clicked = true;                StartCoroutine(SetInteractive());                }                else {                if ((((triggerOnClick) 
                                    && (!(triggerPlayed))) 
                                && (!(autoTrigger)))){
                    return;
                }
                if (!autoTrigger){                    clicked = true;                    StartCoroutine(SetInteractive());                }            }
        }
    }

    public virtual void  Raycasted (){
        RegisterMouseClick();
    }

    /// <summary>
    /// Re-shows a renderer hidden by DisableObject before acting. "main" restarts the main
    /// sequences, "interactive" starts the interactive one, and other strings only re-show the
    /// object.
    /// </summary>
    public virtual void  ReceiveTriggered ( string w  ){
        if (hidden){
            intObject.renderer.enabled = true;
            hidden = false;
        }
        if ((w == "main")){
            PlayMainAgain();
        }
        else {
            if ((w == "interactive")){
                StartCoroutine(SetInteractive());
            }
        }
    }

    /// <summary>
    /// Does nothing when intrLoop is empty. Otherwise it switches audio, size, delegate and clock
    /// to interactive sequence 0. One second later it clears clicked, so a new click can register.
    /// </summary>
    public virtual IEnumerator  SetInteractive (){
                if ((intrLoop.Count > 0))
                {
                    SetInteractiveAudio(0);
                    if ((intrLoop[0].reSize == true)){                        ReSize();                    }                    interactive = true;
                    SetPLayInfo(0,0,intrLoop[0].frames.Length);
                    resetTime = Time.time * fps;
                    playedTimes++;
                    PlayMethod = AddFrame_interactive;
                    playInfo.doAnimate = true;
                    player.Play();
                    yield return new WaitForSeconds(1);
                    clicked = false;
                }
    }

    /// <summary>
    /// "start" hides the object for the before and beforeAndAfter settings. Any other w hides it
    /// for after and beforeAndAfter.
    /// </summary>
    public virtual void  CheckHiddingStatus ( string w  ){
        if ((w == "start")){
            if (hideObject == hider.beforeAndAfter)
            {
                    DisableObject();
                return;
            }
            
            if (hideObject == hider.before)
            {
                    DisableObject();
                return;
            }
            
            return;
        }
        
        if (hideObject == hider.beforeAndAfter)
        {
                DisableObject();
            return;
        }
        
        if (hideObject != hider.after)
        {
                return;
        }
        
        DisableObject();
    }

    /// <summary>
    /// Hides intObject's renderer and marks it hidden, so ReceiveTriggered can re-show it.
    /// HideObject instead hides objMesh and disables clicks.
    /// </summary>
    public virtual void  DisableObject (){
        intObject.renderer.enabled = false;
        hidden = true;
    }

    public virtual void  CalculatePlaneResolution (){
    }

    /// <summary>
    /// Keeps height at 0.1 and scales width by aspect. A 1024 x 512 texture gives a scale of (0.2,
    /// 0.1, 0.1).
    /// </summary>
    public virtual void  SetPlaneResolution ( Texture2D t  ){
        float asp = GetAspectRatio(t.width,t.height);
        Vector3 size = new Vector3(((0.1f*asp)),0.1f,0.1f);
        aSize_x = size.x;
        aSize_y = size.y;
        transform.localScale = size;
    }

    public virtual float GetAspectRatio ( float x, float y  ){
        return (x/y);
    }

    /// <summary>
    /// Adds a sequence with one empty frame slot, plus a matching scroll position, and keeps
    /// mainLoops equal to the list count.
    /// </summary>
    public virtual void  TryAddMainLoop (){
        mainLoop.Add(new FrameSequence());
        scrollPos_m.Add(Vector2.zero);
        var index = mainLoop.Count - 1;
        mainLoop[index] = new FrameSequence();
        mainLoop[index].frames = new Texture2D[1];
        mainLoops = mainLoop.Count;
    }

    /// <summary>
    /// Removes the same index from both parallel lists; an index out of range throws.
    /// </summary>
    public virtual void  TryRemoveMainLoop ( int i  ){
        mainLoop.RemoveAt(i);
        scrollPos_m.RemoveAt(i);
        mainLoops = mainLoop.Count;
    }

    public virtual void  TryAddInterLoop (){
        intrLoop.Add(new FrameSequence());
        scrollPos_i.Add(Vector2.zero);
        var index = intrLoop.Count - 1;
        intrLoop[index] = new FrameSequence();
        intrLoop[index].frames = new Texture2D[1];
        intrLoops = intrLoop.Count;
    }

    public virtual void  TryRemoveInterLoop ( int i  ){
        intrLoop.RemoveAt(i);
        scrollPos_i.RemoveAt(i);
        intrLoops = intrLoop.Count;
    }

    /// <summary>
    /// Resources.LoadAll takes every Texture2D under that Resources path. The plane is then scaled
    /// from the first one, which throws if the path holds none. Only main sequences change the
    /// plane size.
    /// </summary>
    public virtual void  LoadImagesIntoMain ( int id, string pth  ){
        Dbg(String.Concat("Loading from: ", pth),"LoadImagesIntoMain");
        UnityEngine.Object[] tmpImages = Resources.LoadAll((pth+string.Empty),typeof(Texture2D));
        mainLoop[id].frames = System.Array.ConvertAll(tmpImages, item => (Texture2D)item);
        mainLoop[id].source = pth;
        SetPlaneResolution(mainLoop[id].frames[0]);
    }

    public virtual void  LoadImagesIntoInter ( int id, string pth  ){
        Dbg(String.Concat("Loading from: ", pth),"LoadImagesIntoInter");
        UnityEngine.Object[] tmpImages = Resources.LoadAll((pth+string.Empty),typeof(Texture2D));
        intrLoop[id].frames = System.Array.ConvertAll(tmpImages, item => (Texture2D)item);
        intrLoop[id].source = pth;
    }

    public virtual void  LoadImagesIntoTrigger ( string pth  ){
        Dbg(String.Concat("Loading from: ", pth),"LoadImagesIntoTrigger");
        UnityEngine.Object[] tmpImages = Resources.LoadAll((pth+string.Empty),typeof(Texture2D));
        trigLoop.frames = System.Array.ConvertAll(tmpImages, item => (Texture2D)item);
        trigLoop.source = pth;
    }

    public virtual void  RefreshLayer (){
        intObject.renderer.sharedMaterial.mainTexture = mainLoop[0].frames[0];
    }

    public virtual void  HideObject (){
        objMesh.enabled = false;
        interactOnClick = false;
    }

    /// <summary>
    /// Clicks come back only when clickableAfterShow is set, and the mesh is enabled only when
    /// objMesh is assigned.
    /// </summary>
    public virtual void  ShowObject (){
        if (clickableAfterShow){
            interactOnClick = true;
        }
        if (objMesh){
            objMesh.enabled = true;
        }
    }

    public virtual void  StartMain (){
        resetTime = Time.time * fps;
        playedTimes = 0;
        playInfo.animID = 0;
        playInfo.frameNums = mainLoop[0].frames.Length;
        PlayMethod = AddFrame_main;
        playInfo.doAnimate = true;
        player.Play();
    }

    /// <summary>
    /// Same as the parameterless StartMain but for sequence id, which must index mainLoop.
    /// </summary>
    public virtual void  StartMain ( int id  ){
        resetTime = Time.time * fps;
        playedTimes = 0;
        playInfo.animID = id;
        playInfo.frameNums = mainLoop[id].frames.Length;
        PlayMethod = AddFrame_main;
        playInfo.doAnimate = true;
        player.Play();
    }

    /// <summary>
    /// Unlike SetInteractive, this leaves the interactive flag, audio clip, size and clicked
    /// untouched.
    /// </summary>
    public virtual void  StartInter (){
        playInfo.animID = 0;
        resetTime = Time.time * fps;
        playedTimes = 0;
        playInfo.frameNums = intrLoop[0].frames.Length;
        PlayMethod = AddFrame_interactive;
        playInfo.doAnimate = true;
        player.Play();
    }

    /// <summary>
    /// Freezes on the current frame; the audio keeps playing. StopInter does the same.
    /// </summary>
    public virtual void  StopMain (){
        playInfo.doAnimate = false;
    }

    public virtual void  StopInter (){
        playInfo.doAnimate = false;
    }

    /// <summary>
    /// Logs only when debug is set, prefixed with "&lt;DM_object&gt; " and the calling function's
    /// name.
    /// </summary>
    public virtual void  Dbg ( string s, string f  ){
        // GetPGM reads DM_pageManager from the parent object, so it needs a parent transform.
        if (debug){            Debug.Log(String.Concat(String.Concat(String.Concat("<DM_object> ", f), " () > "), s));        }    }    public virtual DM_pageManager GetPGM (){        return ((DM_pageManager)(transform.parent.gameObject.GetComponent(typeof(DM_pageManager))));    }    public virtual void  Main (){
    }
}
