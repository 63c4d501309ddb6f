/*
 * Drives a paged storybook at runtime and in the editor: each page is a child GameObject in the
 * page list, and only the page at curEditScene is kept active. Start wires up the fade overlay,
 * restores saved audio and subtitle language choices from PlayerPrefs, and finds the main camera.
 * The arrow buttons drawn in OnGUI start the ChangePageForwards or ChangePageBackwards coroutines,
 * which move curEditScene, call OnPageChangingSend, optionally wait for the fade, then show the
 * new page. OnPageChangedSend closes a change by clearing changing_page and syncing exEditScene,
 * which the subtitle preview reads. The remaining methods edit the page list and the per-page
 * subtitle rectangles and texts held in each language entry.
 */
using System;using System.Collections.Generic;using System.Collections;using System.IO;using System.Runtime;using UnityScript.Lang;using System.Linq;using System.Runtime.CompilerServices;using Boo.Lang.Runtime;[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class DM_pageManager : UnityEngine.MonoBehaviour
{
    public bool debug = false;
    public string storyName = "default";
    public int pages = 1;
    /// <summary>
    /// Ordered page objects; the index in this list is the page number used by curEditScene, the
    /// subtitle arrays and the renaming routine.
    /// </summary>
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
    /// <summary>
    /// Labels for the end-of-story choice selected by on_endout_index.
    /// </summary>
    private string[] on_endout = new string[] { "goTo menu", "goTo first page", "specific story", "next story" };
    public int on_endout_index = 0;
    public string loLevel = null;
    public bool useTitles = false;
    public bool unityNavGUI = true;
    public bool allowManual = true;
    public bool playFromStart = false;
    public float GUIposY = 100;
    public bool showCamopt = false;
    public bool showScenes = false;
    public bool showReads = false;
    public bool showRules = false;
    public bool createObjects = true;
    /// <summary>
    /// Page being shown or moved to; the change coroutines update it before the page switch has
    /// finished.
    /// </summary>
    public int curEditScene = 0;
    /// <summary>
    /// Page whose change has completed; set from curEditScene in Start and in OnPageChangedSend,
    /// and used to pick the subtitle shown in play.
    /// </summary>
    public int exEditScene = 0;
    public System.Collections.Generic.List<audioLang> aLanguage = null;
    public UnityEngine.AudioClip backAudio = null;
    public int backAudioLevel = 90;
    public bool backLoop = true;
    public DM_audion dm_audion = null;
    public sb_settings sbSet = new sb_settings();
    public int defLang = 0;
    public int defAudi = 0;
    public System.Collections.Generic.List<LanguageFile> language = null;
    public bool masterMusic = false;
    /// <summary>
    /// Starts true, so the arrow and additive buttons ignore clicks until OnPageChangedSend clears
    /// it.
    /// </summary>
    public bool changing_page = true;
    public bool liveEdit = false;
    public UnityEngine.GUISkin skins = null;
    /// <summary>
    /// Index 0 means no transition and 1 means fade; pTransition selects from these, and any value
    /// above 0 makes page changes wait and fade the GUI.
    /// </summary>
    public string[] pageTransition = new string[] { "none", "fade out" };
    public int pTransition = 0;
    public float pTransSpeed = 0.5F;
    public overlaus over = null;
    public bool audioFade = true;
    public float fadeSpeed = 0.5F;
    private UnityEngine.Vector2 scrSize;
    public int current_page = 0;
    public int ex_page = 0;
    /// <summary>
    /// Multiplier on pTransSpeed for the pause before the new page is shown; with the defaults 0.5
    /// × 4 gives a 2 second wait.
    /// </summary>
    public float transitionWaitTime = 4F;

    /// <summary>
    /// SetOverlays must run before any page change, since the change methods and OnGUI use the
    /// overlay. With playFromStart, page 0 is shown but curEditScene is left unchanged.
    /// </summary>
    public virtual void Start()
    {
        this.SetOverlays();
        this.SetTitleAndAudios();
        this.cam = UnityEngine.GameObject.FindWithTag("MainCamera");
        this.camc = (UnityEngine.Camera)this.cam.GetComponent(typeof(UnityEngine.Camera));
        this.exEditScene = this.curEditScene;
        if (this.playFromStart) this.ChangeEditPage(0);
    }

    public virtual void SetTitleAndAudios()
    {
        // Each preference is applied only when its key exists; otherwise defAudi and defLang keep
        // their inspector values.
        bool hasAudio = UnityEngine.PlayerPrefs.HasKey("audioLanguage");
        bool hasSub = UnityEngine.PlayerPrefs.HasKey("subtitleLanguage");
        if (hasAudio) this.SetAudioFromPrefs(UnityEngine.PlayerPrefs.GetString("audioLanguage")); else this.DebugLog("audio language prefs not found, using default ones", "SetAudioFromPrefs");
        if (hasSub) this.SetSubtitlesFromPrefs(UnityEngine.PlayerPrefs.GetString("subtitleLanguage")); else this.DebugLog("subtitle language prefs not found, using default ones", "SetAudioFromPrefs");
    }

    public virtual void SetAudioFromPrefs(string s)
    {
        bool found = false;
        {int i = 0;
        // The scan does not stop at a match, so if two entries share the name, the later index
        // ends up in defAudi.
        while (i < this.aLanguage.Count)
        {
            if ((aLanguage[i].name == s))
            {
                this.defAudi = i;
                this.DebugLog(Boo.Lang.Runtime.RuntimeServices.op_Addition("found audio language: ", aLanguage[i].name), "SetAudioFromPrefs");
                found = true;
            }
            i++;
        }}
        if ((!found)) this.DebugLog("found audio language prefs saved, but no such language name in array", "SetAudioFromPrefs");
    }

    public virtual void SetSubtitlesFromPrefs(string s)
    {
        bool found = false;
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("searching language: ", s), " from "), this.language.Count), " languages"));
        {int i = 0;
        while (i < this.language.Count)
        {
            if ((this.language[i].name == s))
            {
                this.defLang = i;
                this.DebugLog(Boo.Lang.Runtime.RuntimeServices.op_Addition("found subtitle language: ", this.language[i].name), "SetSubtitlesFromPrefs");
                found = true;
            }
            i++;
        }}
        if ((!found)) this.DebugLog("found subtitle language prefs saved, but no such language name in array", "SetSubtitlesFromPrefs");
    }

    public virtual void SetOverlays()
    {
        // Reuses an overlaus component on this object or adds one, and enables it only when a
        // transition is selected.
        this.over = (overlaus)this.gameObject.GetComponent(typeof(overlaus));
        if ((!this.over)) this.over = (overlaus)this.gameObject.AddComponent(typeof(overlaus));
        if ((this.pTransition == 0)) this.over.enabled = false; else this.over.enabled = true;
    }

    /// <summary>
    /// Pushes the inspector camera values onto camc; camc is assigned in Start, so this needs Start
    /// to have run.
    /// </summary>
    public virtual void DirtyEdit()
    {
        this.camc.orthographic = this.useOrto;
        this.camc.orthographicSize = this.ortoSize;
        this.camc.fieldOfView = this.fovSize;
    }

    public virtual void SetStoryBook()
    {
        this.DebugLog("Can't create scene, not in editor mode!", "SetStoryBook");
    }

    public virtual void AddNewPage(int i)
    {
    }

    public virtual void CopyToNewPage(int i)
    {
        // Clones the page currently being edited. With the default pageName and i = 3 the copy is
        // named page_4 and its DM_page index is 3. It is appended to the end of the list whatever
        // i is, and the pages counter is not changed here.
        UnityEngine.GameObject g = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.page[this.curEditScene]);
        g.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.pageName, "_"), i + 1);
        g.transform.parent = this.transform;
        g.tag = "page";
        this.page.Add(g);
        DM_page m = (DM_page)g.GetComponent(typeof(DM_page));
        m.index = i;
    }

    public virtual void DeletePage(int id)
    {
        // Decrements the counter, destroys the object, removes its slot, then renames every page
        // so the names follow the new order.
        this.pages--;
        UnityEngine.Object.DestroyImmediate(this.page[id].gameObject);
        this.page.RemoveAt(id);
        this.RenameAfterRenumber();
    }

    public virtual void MovePageDown(int id)
    {
        // Swaps page id with the one before it, so id must be at least 1; the moved page stays
        // visible at its new index.
        UnityEngine.GameObject gg = this.page[id - 1];
        this.page[id - 1] = this.page[id];
        this.page[id] = gg;
        this.ChangeEditPage(id - 1);
        this.RenameAfterRenumber();
    }

    public virtual void MovePageUp(int id)
    {
        // Swaps page id with the one after it, so id + 1 must be below page.Count.
        UnityEngine.GameObject gg = this.page[id + 1];
        this.page[id + 1] = this.page[id];
        this.page[id] = gg;
        this.ChangeEditPage(id + 1);
        this.RenameAfterRenumber();
    }

    public virtual void RenameAfterRenumber()
    {
        {int i = 0;
        while (i < this.page.Count)
        {
            // Names come from the list position only (page_1, page_2, …), with the fixed prefix
            // page_ rather than pageName.
            this.page[i].name = Boo.Lang.Runtime.RuntimeServices.op_Addition("page_", i + 1);
            i++;
        }}
    }

    public virtual void DoMatDir()
    {
        string pa = UnityEngine.Application.dataPath;
        // The target folder is Assets/Resources/mat_ followed by storyName under the project data
        // path; an existing folder is kept as is.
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
        UnityEngine.GUI.skin = this.skins;
        if ((this.changing_page && this.pTransition > 0)) 
        {
            UnityEngine.Color guiColor = UnityEngine.GUI.color;
            // While a fading change is in progress, the GUI fades against the overlay: an overlay
            // alpha of 0.25 draws the buttons at 0.75.
            guiColor.a = 1 - this.over.aleph;
            UnityEngine.GUI.color = guiColor;
        }
        else 
        {
            UnityEngine.Color guiColor = UnityEngine.GUI.color;
            guiColor.a = 1;
            UnityEngine.GUI.color = guiColor;
        }
        if (this.unityNavGUI) 
        {
            // The button is drawn before the flags are checked, so it stays visible during a
            // change but a click is ignored while changing_page is true or manual paging is off.
            if ((UnityEngine.GUI.Button(new UnityEngine.Rect(20, this.GUIposY, 33, 33), "<")) && this.allowManual && !this.changing_page) this.StartCoroutine_Auto(this.ChangePageBackwards());
            if ((UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - 53, this.GUIposY, 33, 33), ">")) && this.allowManual && !this.changing_page) this.StartCoroutine_Auto(this.ChangePageForwards());
        }
        if ((this.additiveButton)) 
        {
            if ((UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 40, 0, 80, 33), this.additiveName)) && !this.changing_page) this.StartCoroutine_Auto(this.ChangeAdditive());
        }
        if ((this.useTitles)) this.EditSubtitlesGUIpreview();
        
    }

    public virtual System.Collections.IEnumerator ChangeAdditive()
    {
        // Fades to black over one second, waits the same second, then loads the additiveLocation
        // scene.
        this.over.StartCoroutine_Auto(this.over.AddBlack(1f));
        yield return new UnityEngine.WaitForSeconds(1f);
        UnityEngine.Application.LoadLevel(this.additiveLocation);
    }

    public virtual void EditSubtitlesGUIpreview()
    {
        // Uses exEditScene, so during a change the old page's subtitle stays on screen until the
        // change completes.
        UnityEngine.GUI.Box(new UnityEngine.Rect(this.language[this.defLang].pos[this.exEditScene]), this.language[this.defLang].txt[this.exEditScene]);
    }

    public virtual void EditSubtitlesGUIpreviewE(float div)
    {
        UnityEngine.Rect pos = this.language[this.defLang].pos[this.curEditScene];
        // Stores the scaled screen size and draws an empty box of that size; div 0.5 on a
        // 1920×1080 screen gives 960×540.
        this.scrSize = new UnityEngine.Vector2(UnityEngine.Screen.width * div, UnityEngine.Screen.height * div);
        UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width * div, UnityEngine.Screen.height * div), "");
    }

    public virtual void MakeAllSubsSameSize(UnityEngine.Rect poz)
    {
        {int i = 0;
        // Writes the same rectangle into every page slot of every language.
        while (i < this.language.Count)
        {
            {int j = 0;
            while (j < this.language[i].pos.Length)
            {
                this.language[i].pos[j] = poz;
                j++;
            }}
            i++;
        }}
    }

    public virtual void MakeAllThisSubsSameSize(UnityEngine.Rect poz)
    {
        {int i = 0;
        while (i < this.language[defLang].pos.Length)
        {
            this.language[this.defLang].pos[i] = poz;
            i++;
        }}
    }

    public virtual void LanguageAsLanguages(UnityEngine.Rect poz)
    {
        {int i = 0;
        // Copies the default language's rectangle for each page into all languages; every
        // language's pos array must be at least as long as the default one.
        while (i < this.language[defLang].pos.Length)
        {
            {int j = 0;
            while (j < this.language.Count)
            {
                this.language[j].pos[i] = this.language[this.defLang].pos[i];
                j++;
            }}
            i++;
        }}
    }

    public virtual void ChangePage(int dir)
    {
    }

    public virtual System.Collections.IEnumerator ChangePageForwards()
    {
        // At the last page nothing moves, and the story-end handling runs instead.
        if ((this.curEditScene < this.page.Count - 1))
        {
            this.curEditScene++;
            this.OnPageChangingSend();
            // The pause lets the overlay fade out before the page is swapped; with no transition
            // the swap happens in the same frame.
            if ((this.pTransition > 0)) yield return new UnityEngine.WaitForSeconds(this.pTransSpeed * this.transitionWaitTime);
            this.ChangeEditPage(this.curEditScene);
        }
        else 
        {
            // The end handler only loads a scene when loLevel is set.
            this.OnStoryEndedSend();
            this.DebugLog("no more forward pages, this is the last one", "ChangePageForwards");
        }
    }

    public virtual System.Collections.IEnumerator ChangePageBackwards()
    {
        // On the first page the index is not changed and only a debug message is logged.
        if ((this.curEditScene > 0))
        {
            this.curEditScene--;
            this.OnPageChangingSend();
            if ((this.pTransition > 0)) yield return new UnityEngine.WaitForSeconds(this.pTransSpeed * this.transitionWaitTime);
            this.ChangeEditPage(this.curEditScene);
        }
        else this.DebugLog("no more back, this is first page", "ChangePageBackwards");
    }

    public virtual void ChangeEditPage(int sc)
    {
        // Deactivates every page and then activates only page sc, so exactly one page ends up
        // active.
        this.HideAllPagesEditor();
        this.OnlinePageEditor(sc);
    }

    public virtual void HideAllPagesEditor()
    {
        System.Collections.IEnumerator enumerator;
        enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.page);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            // Elements that are not GameObjects are converted before the cast, so every entry is
            // treated as a GameObject.
            if (!(current is UnityEngine.GameObject)) current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.GameObject));
            UnityEngine.GameObject o = (UnityEngine.GameObject)current;
            o.SetActiveRecursively(false);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, o);
        }
    }

    public virtual void onlineCurrentEditor()
    {
        this.HideAllPagesEditor();
        this.page[this.curEditScene].SetActiveRecursively(true);
    }

    public virtual void OnlinePageEditor(int sc)
    {
        this.page[sc].SetActiveRecursively(true);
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
            o.SetActiveRecursively(true);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, o);
        }
    }

    public virtual void JumpToPageEditor()
    {
    }

    public virtual void AddNewLanguage()
    {
        // The new entry gets one rectangle and one text slot per current page; each rectangle
        // starts at (50, 150) with size 450×100.
        this.language.Add(new LanguageFile());
        int ind = this.language.Count - 1;
        this.language[ind] = new LanguageFile();
        // Named from the new count, so adding a third language gives Language3.
        this.language[ind].name = Boo.Lang.Runtime.RuntimeServices.op_Addition("Language", this.language.Count);
        this.language[ind].pos = new UnityEngine.Rect[this.page.Count];
        this.language[ind].txt = new string[this.page.Count];
        {int i = 0;
        while (i < this.language[ind].pos.Length)
        {
            this.language[ind].pos[i] = new UnityEngine.Rect(50, 150, 450, 100);
            i++;
        }}
    }

    public virtual void RemoveLanguage(int i)
    {
        // Any removal at or before the default index resets it to 0. With defLang 2, removing
        // index 1 makes defLang 0, not 1.
        if ((this.defLang >= i))
        {
            this.defLang = 0;
        }
        this.language.RemoveAt(i);
    }

    public virtual void SetLanguageNameFromFile(int i)
    {
        if ((this.language[i].txt_asset))
        {
            ConfigReader g = new ConfigReader();
            // The language name comes from the language key of the attached text asset.
            this.language[i].name = g.ReadRaw("language", this.language[i].txt_asset.text);
            {int j = 0;
            while (j < this.language[i].txt.Length)
            {
                // Page texts are read from keys page_0, page_1 … up to the length of txt, one key
                // per page slot.
                this.language[i].txt[j] = g.ReadRaw(Boo.Lang.Runtime.RuntimeServices.op_Addition("page_", j), this.language[i].txt_asset.text);
                j++;
            }}
        }
        else this.DebugLog("you should first add a subtitle text file in the right box", "SetLanguageNameFromFile");
    }

    public virtual void OnPageChangingSend()
    {
        this.DebugLog(">  A page has started to change...", "OnPageChangingSend");
        // Blocks the navigation buttons until OnPageChangedSend runs.
        this.changing_page = true;
        // The audio chapter switch starts only when reading audio is on and a DM_audion is
        // assigned.
        if ((this.playAudioRead && this.dm_audion)) this.dm_audion.StartCoroutine_Auto(this.dm_audion.ChangeToChapter(this.curEditScene));
        if ((this.pTransition == 1)) this.over.StartCoroutine_Auto(this.over.AddBlack(this.pTransSpeed));
    }

    public virtual void OnPageChangedSend()
    {
        this.DebugLog(">  A page has been changed     !!!", "OnPageChangedSend");
        if ((this.pTransition == 1)) this.over.StartCoroutine_Auto(this.over.RemoveBlack(this.pTransSpeed));
        // Clearing the flag here and syncing exEditScene ends the change begun in
        // OnPageChangingSend.
        this.exEditScene = this.curEditScene;
        this.changing_page = false;
    }

    public virtual void OnStoryEndedSend()
    {
        this.DebugLog("A story should end here", "OnStoryEndedSend");
        this.StartCoroutine_Auto(this.GoToLevel());
    }

    public virtual System.Collections.IEnumerator GoToLevel()
    {
        // With loLevel null or empty the coroutine ends at once and no scene is loaded.
        if (!string.IsNullOrEmpty(this.loLevel))
        {
            this.over.StartCoroutine_Auto(this.over.AddBlack(1f));
            yield return new UnityEngine.WaitForSeconds(1f);
            UnityEngine.Application.LoadLevel(this.loLevel);
        }
    }

    public virtual void DebugLog(string s, string f)
    {
        // Only logs while debug is on; f is shown in orange as the calling method's name, followed
        // by the message.
        if (this.debug) UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("<b><color=yellow><DM_pageManager></color> ", "<color=orange>"), f), "</color> ()</b> > "), s));
    }
}
