using System;using System.Collections.Generic;using System.Collections;using System.IO;using System.Runtime;using UnityScript.Lang;using System.Linq;using System.Runtime.CompilerServices;using Boo.Lang.Runtime;[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class DM_pageManager : UnityEngine.MonoBehaviour
{
    public bool debug = false;
    public string storyName = "default";
    public int pages = 1;
    public System.Collections.Generic.List<UnityEngine.GameObject> page = null;
    public int interactiveID = 0;
    public bool isSet = false;
    public bool additiveButton = false;
    public string additiveName = "menu";
    public string additiveLocation = "_menu";
    public UnityEngine.GameObject cam = null;
    public UnityEngine.Camera camc = null;
    public bool playAudioRead = true;
    public bool changeByAudio = true;
    public int volumeInt = 100;
    public bool useOrto = false;
    public int ortoSize = 100;
    public int fovSize = 60;
    public int cPosZ = -13;
    public string pageName = "page";
    private string[] on_endout = (string[])(new string[] { "goTo menu", "goTo first page", "specific story", "next story" });
    public int on_endout_index = 0;
    public string loLevel = null;
    public bool useTitles = false;
    public bool unityNavGUI = true;
    public bool allowManual = true;
    public bool playFromStart = false;
    public float GUIposY = (float)(100);
    public bool showCamopt = false;
    public bool showScenes = false;
    public bool showReads = false;
    public bool showRules = false;
    public bool createObjects = true;
    public int curEditScene = (int)(0);
    public int exEditScene = (int)(0);
    public System.Collections.Generic.List<audioLang> aLanguage = null;
    public UnityEngine.AudioClip backAudio = null;
    public int backAudioLevel = (int)(90);
    public bool backLoop = true;
    public DM_audion dm_audion = null;
    public sb_settings sbSet = (sb_settings)(new sb_settings());
    /// <summary>
    /// Index into language used for subtitles; the preview and copy helpers read language[defLang]
    /// without a range check.
    /// </summary>
    public int defLang = (int)(0);
    /// <summary>
    /// Index into aLanguage used for narration; it keeps its value when the saved name is not
    /// found.
    /// </summary>
    public int defAudi = (int)(0);
    public System.Collections.Generic.List<LanguageFile> language = null;
    public bool masterMusic = false;
    public bool changing_page = true;
    public bool liveEdit = false;
    public UnityEngine.GUISkin skins = null;
    public string[] pageTransition = (string[])(new string[] { "none", "fade out" });
    public int pTransition = (int)(0);
    public float pTransSpeed = 0.5F;
    public overlaus over = null;
    public bool audioFade = true;
    public float fadeSpeed = 0.5F;
    private UnityEngine.Vector2 scrSize;
    public int current_page = 0;
    public int ex_page = 0;
    /// <summary>
    /// Multiplied by pTransSpeed to get the wait before the new page is shown, so 0.5 * 4 gives a 2
    /// second delay.
    /// </summary>
    public float transitionWaitTime = 4F;

    /// <summary>
    /// Overlays are set before the camera lookup, so the fade overlay exists even when no tagged
    /// camera is found and the lookup throws.
    /// </summary>
    public virtual void Start()
    {
        this.SetOverlays();
        this.SetTitleAndAudios();
        this.cam = (UnityEngine.GameObject)UnityEngine.GameObject.FindWithTag("MainCamera");
        this.camc = (UnityEngine.Camera)this.cam.GetComponent(typeof(UnityEngine.Camera));
        this.exEditScene = (int)this.curEditScene;
        if (this.playFromStart) this.ChangeEditPage((int)0);
    }

    public virtual void SetTitleAndAudios()
    {
        bool hasAudio = (bool)UnityEngine.PlayerPrefs.HasKey("audioLanguage");
        bool hasSub = (bool)UnityEngine.PlayerPrefs.HasKey("subtitleLanguage");
        if (hasAudio) this.SetAudioFromPrefs((string)UnityEngine.PlayerPrefs.GetString("audioLanguage")); else this.DebugLog("audio language prefs not found, using default ones", "SetAudioFromPrefs");
        if (hasSub) this.SetSubtitlesFromPrefs((string)UnityEngine.PlayerPrefs.GetString("subtitleLanguage")); else this.DebugLog("subtitle language prefs not found, using default ones", "SetAudioFromPrefs");
    }

    /// <summary>
    /// Every match is scanned, so with duplicate names the last matching index wins.
    /// </summary>
    public virtual void SetAudioFromPrefs(string s)
    {
        bool found = (bool)false;
        {int i = (int)0;
        while (i < this.aLanguage.Count)
        {
            if ((aLanguage[i].name == s))
            {
                this.defAudi = (int)i;
                this.DebugLog(Boo.Lang.Runtime.RuntimeServices.op_Addition("found audio language: ", aLanguage[i].name), "SetAudioFromPrefs");
                found = (bool)true;
            }
            i++;
        }}
        if ((!found)) this.DebugLog("found audio language prefs saved, but no such language name in array", "SetAudioFromPrefs");
    }

    /// <summary>
    /// Same as the audio search, but it also logs every search through Debug.Log whether or not
    /// debug is on.
    /// </summary>
    public virtual void SetSubtitlesFromPrefs(string s)
    {
        bool found = (bool)false;
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("searching language: ", s), " from "), (object)this.language.Count), " languages"));
        {int i = (int)0;
        while (i < this.language.Count)
        {
            if ((this.language[i].name == s))
            {
                this.defLang = (int)i;
                this.DebugLog(Boo.Lang.Runtime.RuntimeServices.op_Addition("found subtitle language: ", this.language[i].name), "SetSubtitlesFromPrefs");
                found = (bool)true;
            }
            i++;
        }}
        if ((!found)) this.DebugLog("found subtitle language prefs saved, but no such language name in array", "SetSubtitlesFromPrefs");
    }

    public virtual void SetOverlays()
    {
        // Reuses an existing overlaus on this object and adds one only when absent, so repeated
        // calls never stack overlays.
        this.over = (overlaus)this.gameObject.GetComponent(typeof(overlaus));
        if ((!((UnityEngine.Object)this.over))) this.over = (overlaus)this.gameObject.AddComponent(typeof(overlaus));
        // The overlay runs only when a transition other than "none" is selected.
        if ((this.pTransition == 0)) this.over.enabled = (bool)false; else this.over.enabled = (bool)true;
    }

    public virtual void DirtyEdit()
    {
        this.camc.orthographic = (bool)this.useOrto;
        this.camc.orthographicSize = (float)this.ortoSize;
        this.camc.fieldOfView = (float)this.fovSize;
    }

    public virtual void SetStoryBook()
    {
        this.DebugLog("Can't create scene, not in editor mode!", "SetStoryBook");
    }

    public virtual void AddNewPage(int i)
    {
    }

    /// <summary>
    /// Clones the page being edited, not page i; the copy is named with i + 1 while its DM_page
    /// index is i, and it is appended to the end of the list whatever i is.
    /// </summary>
    public virtual void CopyToNewPage(int i)
    {
        UnityEngine.GameObject g = (UnityEngine.GameObject)((UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.page[this.curEditScene]));
        g.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.pageName, "_"), (object)(i + 1));
        g.transform.parent = this.transform;
        g.tag = "page";
        this.page.Add((UnityEngine.GameObject)g);
        DM_page m = (DM_page)((DM_page)g.GetComponent(typeof(DM_page)));
        // Throws if the cloned page has no DM_page component.
        m.index = (int)i;
    }

    /// <summary>
    /// pages is decremented separately from the list, so it only matches page.Count if both were in
    /// step before the call.
    /// </summary>
    public virtual void DeletePage(int id)
    {
        this.pages--;
        UnityEngine.Object.DestroyImmediate((UnityEngine.Object)((UnityEngine.GameObject)this.page[id].gameObject));
        this.page.RemoveAt((int)id);
        this.RenameAfterRenumber();
    }

    /// <summary>
    /// Needs id &gt;= 1; the edit view follows the moved page to its new slot.
    /// </summary>
    public virtual void MovePageDown(int id)
    {
        UnityEngine.GameObject gg = (UnityEngine.GameObject)this.page[id - 1];
        this.page[id - 1] = (UnityEngine.GameObject)this.page[id];
        this.page[id] = (UnityEngine.GameObject)gg;
        this.ChangeEditPage((int)(id - 1));
        this.RenameAfterRenumber();
    }

    /// <summary>
    /// Needs id &lt; page.Count - 1.
    /// </summary>
    public virtual void MovePageUp(int id)
    {
        UnityEngine.GameObject gg = (UnityEngine.GameObject)this.page[id + 1];
        this.page[id + 1] = (UnityEngine.GameObject)this.page[id];
        this.page[id] = (UnityEngine.GameObject)gg;
        this.ChangeEditPage((int)(id + 1));
        this.RenameAfterRenumber();
    }

    /// <summary>
    /// Names are rebuilt from list order with a fixed "page_" prefix, ignoring pageName, so moves
    /// and deletes leave no gaps in numbering.
    /// </summary>
    public virtual void RenameAfterRenumber()
    {
        {int i = (int)0;
        while (i < this.page.Count)
        {
            this.page[i].name = Boo.Lang.Runtime.RuntimeServices.op_Addition("page_", (object)(i + 1));
            i++;
        }}
    }

    /// <summary>
    /// Ensures a Resources/mat_&lt;storyName&gt; folder exists under the project data path; an
    /// existing one is kept as is.
    /// </summary>
    public virtual void DoMatDir()
    {
        string pa = UnityEngine.Application.dataPath;
        pa = Boo.Lang.Runtime.RuntimeServices.op_Addition(pa, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("/Resources/", "mat_"), this.storyName));
        if ((System.IO.Directory.Exists(pa))) this.DebugLog("mat folder already present, we will use this one instead creating new one", "DoMatDir"); else
        {
            this.DebugLog(Boo.Lang.Runtime.RuntimeServices.op_Addition("no mat folder found, creating new one> folder should be:", pa), "DoMatDir");
            System.IO.Directory.CreateDirectory(pa);
            this.DebugLog("mat folder CREATED!", "DoMatDir");
        }
    }

    public virtual void OnGUI()
    {
        UnityEngine.GUI.skin = (UnityEngine.GUISkin)this.skins;
        // While a fading page change runs, GUI alpha is the inverse of the overlay alpha, so
        // buttons fade out as the screen darkens.
        if ((this.changing_page && this.pTransition > 0)) 
        {
            float op = 1 - this.over.aleph;
            UnityEngine.Color guiColor = UnityEngine.GUI.color;
            guiColor.a = op;
            UnityEngine.GUI.color = guiColor;
        }
        else 
        {
            float op = 1;
            UnityEngine.Color guiColor = UnityEngine.GUI.color;
            guiColor.a = op;
            UnityEngine.GUI.color = guiColor;
        }
        if (this.unityNavGUI) 
        {
            // Navigation is ignored while changing_page is true, which blocks double clicks from
            // starting two page changes.
            if ((UnityEngine.GUI.Button(new UnityEngine.Rect((float)(20), (float)(this.GUIposY), (float)(33), (float)(33)), (string)("<"))) && this.allowManual && !this.changing_page) this.StartCoroutine_Auto(this.ChangePageBackwards());
            if ((UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - 53, (float)(this.GUIposY), (float)(33), (float)(33)), (string)(">"))) && this.allowManual && !this.changing_page) this.StartCoroutine_Auto(this.ChangePageForwards());
        }
        if ((this.additiveButton)) 
        {
            if ((UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 40, 0, (float)(80), (float)(33)), (string)(this.additiveName))) && !this.changing_page) this.StartCoroutine_Auto(this.ChangeAdditive());
        }
        if ((this.useTitles)) this.EditSubtitlesGUIpreview();
        
    }

    /// <summary>
    /// Fades to black for one second before loading the additive scene, so the load is hidden
    /// behind the overlay.
    /// </summary>
    public virtual System.Collections.IEnumerator ChangeAdditive()
    {
        this.over.StartCoroutine_Auto(this.over.AddBlack(1f));
        yield return (object)new UnityEngine.WaitForSeconds((float)1f);
        UnityEngine.Application.LoadLevel((string)this.additiveLocation);
    }

    /// <summary>
    /// Shows the subtitle of exEditScene, the last page that finished changing, so the old text
    /// stays until the change completes.
    /// </summary>
    public virtual void EditSubtitlesGUIpreview()
    {
        UnityEngine.GUI.Box(new UnityEngine.Rect((UnityEngine.Rect)this.language[this.defLang].pos[this.exEditScene]), (string)this.language[this.defLang].txt[this.exEditScene]);
    }

    /// <summary>
    /// Draws a box over the screen scaled by div as an editor preview frame.
    /// </summary>
    public virtual void EditSubtitlesGUIpreviewE(float div)
    {
        UnityEngine.Rect pos = (UnityEngine.Rect)this.language[this.defLang].pos[this.curEditScene];
        this.scrSize = new UnityEngine.Vector2((float)(UnityEngine.Screen.width * div), (float)(UnityEngine.Screen.height * div));
        UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)(UnityEngine.Screen.width * div), (float)(UnityEngine.Screen.height * div)), (string)"");
    }

    public virtual void MakeAllSubsSameSize(UnityEngine.Rect poz)
    {
        {int i = (int)0;
        while (i < this.language.Count)
        {
            {int j = (int)0;
            while (j < this.language[i].pos.Length)
            {
                this.language[i].pos[j] = (UnityEngine.Rect)poz;
                j++;
            }}
            i++;
        }}
    }

    public virtual void MakeAllThisSubsSameSize(UnityEngine.Rect poz)
    {
        {int i = (int)0;
        while (i < this.language[defLang].pos.Length)
        {
            this.language[this.defLang].pos[i] = (UnityEngine.Rect)poz;
            i++;
        }}
    }

    /// <summary>
    /// Copies the current language's subtitle rectangles to every language; each language needs at
    /// least as many pos entries as the current one.
    /// </summary>
    public virtual void LanguageAsLanguages(UnityEngine.Rect poz)
    {
        {int i = (int)0;
        while (i < this.language[defLang].pos.Length)
        {
            {int j = (int)0;
            while (j < this.language.Count)
            {
                this.language[j].pos[i] = (UnityEngine.Rect)this.language[this.defLang].pos[i];
                j++;
            }}
            i++;
        }}
    }

    public virtual void ChangePage(int dir)
    {
    }

    /// <summary>
    /// The page index advances before the wait, so narration and OnPageChangingSend already target
    /// the new page during the fade.
    /// </summary>
    public virtual System.Collections.IEnumerator ChangePageForwards()
    {
        if ((this.curEditScene < this.page.Count - 1))
        {
            this.curEditScene++;
            this.OnPageChangingSend();
            // Waits only when a transition is selected, giving the overlay time to go black before
            // the page swap.
            if ((this.pTransition > 0)) yield return (object)new UnityEngine.WaitForSeconds((float)(this.pTransSpeed * this.transitionWaitTime));
            // ChangeEditPage only toggles pages and never calls OnPageChangedSend, so
            // changing_page stays true unless something else calls it.
            this.ChangeEditPage((int)this.curEditScene);
        }
        else 
        {
            // Past the last page this hands over to the end-of-story scene load instead of moving.
            this.OnStoryEndedSend();
            this.DebugLog("no more forward pages, this is the last one", "ChangePageForwards");
        }
    }

    public virtual System.Collections.IEnumerator ChangePageBackwards()
    {
        if ((this.curEditScene > 0))
        {
            this.curEditScene--;
            this.OnPageChangingSend();
            if ((this.pTransition > 0)) yield return (object)new UnityEngine.WaitForSeconds((float)(this.pTransSpeed * this.transitionWaitTime));
            this.ChangeEditPage((int)this.curEditScene);
        }
        else this.DebugLog("no more back, this is first page", "ChangePageBackwards");
    }

    /// <summary>
    /// Hides every page and then shows only sc, so exactly one page is active afterwards.
    /// </summary>
    public virtual void ChangeEditPage(int sc)
    {
        this.HideAllPagesEditor();
        this.OnlinePageEditor((int)sc);
    }

    public virtual void HideAllPagesEditor()
    {
        System.Collections.IEnumerator enumerator;
        enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.page);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            // The page list is walked through the UnityScript enumerator, so each element is
            // coerced to GameObject before use.
            if (!(current is UnityEngine.GameObject)) current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.GameObject));
            UnityEngine.GameObject o = (UnityEngine.GameObject)current;
            o.SetActiveRecursively((bool)false);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)o);
        }
    }

    public virtual void onlineCurrentEditor()
    {
        this.HideAllPagesEditor();
        this.page[(int)this.curEditScene].SetActiveRecursively((bool)true);
    }

    public virtual void OnlinePageEditor(int sc)
    {
        this.page[(int)sc].SetActiveRecursively((bool)true);
    }

    public virtual void OnlineAllPagesEditor()
    {
        System.Collections.IEnumerator enumerator;
        enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.page);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is UnityEngine.GameObject)) current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.GameObject));
            UnityEngine.GameObject o = (UnityEngine.GameObject)current;
            o.SetActiveRecursively((bool)true);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)o);
        }
    }

    public virtual void JumpToPageEditor()
    {
    }

    /// <summary>
    /// The new language gets one text and one rectangle per current page; pages added later are not
    /// reflected in it.
    /// </summary>
    public virtual void AddNewLanguage()
    {
        this.language.Add(new LanguageFile());
        int ind = (int)this.language.Count - 1;
        this.language[ind] = new LanguageFile();
        // The default name uses the count after adding, so the first language added is
        // "Language1".
        this.language[ind].name = Boo.Lang.Runtime.RuntimeServices.op_Addition("Language", (object)this.language.Count);
        this.language[ind].pos = (UnityEngine.Rect[])(new UnityEngine.Rect[(int)this.page.Count]);
        this.language[ind].txt = (string[])(new string[(int)this.page.Count]);
        {int i = (int)0;
        while (i < this.language[ind].pos.Length)
        {
            this.language[ind].pos[i] = (UnityEngine.Rect)(new UnityEngine.Rect((float)(50), (float)(150), (float)(450), (float)(100)));
            i++;
        }}
    }

    /// <summary>
    /// Any removal at or before the current language resets the choice to 0, because the shift
    /// would otherwise point it at another entry or past the end.
    /// </summary>
    public virtual void RemoveLanguage(int i)
    {
        if ((this.defLang >= i))
        {
            this.defLang = (int)0;
        }
        this.language.RemoveAt((int)i);
    }

    /// <summary>
    /// Reads "language" for the name and keys page_0, page_1 and so on for the text from the
    /// attached asset; the number of keys read follows the existing txt length.
    /// </summary>
    public virtual void SetLanguageNameFromFile(int i)
    {
        if ((((UnityEngine.Object)this.language[i].txt_asset)))
        {
            ConfigReader g = (ConfigReader)(new ConfigReader());
            this.language[i].name = (string)g.ReadRaw((string)"language", (string)this.language[i].txt_asset.text);
            {int j = (int)0;
            while (j < this.language[i].txt.Length)
            {
                this.language[i].txt[j] = (string)g.ReadRaw((string)Boo.Lang.Runtime.RuntimeServices.op_Addition("page_", (object)j), (string)this.language[i].txt_asset.text);
                j++;
            }}
        }
        else this.DebugLog("you should first add a subtitle text file in the right box", "SetLanguageNameFromFile");
    }

    /// <summary>
    /// Sets changing_page first so GUI input is blocked, then starts narration for the new page
    /// and, for "fade out", the fade to black.
    /// </summary>
    public virtual void OnPageChangingSend()
    {
        this.DebugLog(">  A page has started to change...", "OnPageChangingSend");
        this.changing_page = (bool)true;
        if ((this.playAudioRead && ((UnityEngine.Object)this.dm_audion))) this.dm_audion.StartCoroutine_Auto(this.dm_audion.ChangeToChapter((int)this.curEditScene));
        if ((this.pTransition == 1)) this.over.StartCoroutine_Auto(this.over.AddBlack((float)this.pTransSpeed));
    }

    /// <summary>
    /// Clears the fade and changing_page; only after this does the subtitle preview move to the new
    /// page.
    /// </summary>
    public virtual void OnPageChangedSend()
    {
        this.DebugLog(">  A page has been changed     !!!", "OnPageChangedSend");
        if ((this.pTransition == 1)) this.over.StartCoroutine_Auto(this.over.RemoveBlack((float)this.pTransSpeed));
        this.exEditScene = (int)this.curEditScene;
        this.changing_page = (bool)false;
    }

    public virtual void OnStoryEndedSend()
    {
        this.DebugLog("A story should end here", "OnStoryEndedSend");
        this.StartCoroutine_Auto(this.GoToLevel());
    }

    /// <summary>
    /// With no level name set, nothing happens at the story end and the last page stays shown.
    /// </summary>
    public virtual System.Collections.IEnumerator GoToLevel()
    {
        if (!string.IsNullOrEmpty(this.loLevel))
        {
            this.over.StartCoroutine_Auto(this.over.AddBlack((float)(1f)));
            yield return (object)new UnityEngine.WaitForSeconds((float)(1f));
            UnityEngine.Application.LoadLevel((string)this.loLevel);
        }
    }

    public virtual void DebugLog(string s, string f)
    {
        if (this.debug) UnityEngine.Debug.Log((string)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("<b><color=yellow><DM_pageManager></color> ", "<color=orange>"), f), "</color> ()</b> > "), s));
    }
}
