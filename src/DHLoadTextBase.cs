/*
 * Loads the CSV/InventoryText resource as lines and returns one line per enum value, using the
 * enum's integer value as the line index. The text is split on newline only, so a carriage return
 * before a newline stays at the end of its line. Loading happens in Start or lazily on the first
 * GetList call, and is skipped whenever stringList already has entries. The TextAsset is unloaded
 * right after splitting, and only the lines are kept.
 */
using UnityEngine;
//===============
//스트링 로드 CSV
//================
public class DHLoadTextBase : MonoBehaviour
{
  
    protected SystemLanguage m_SystemLanguage;
    protected TextAsset _txtFile;
    protected string fileFullPath;
    protected int nCount;
    public string[] stringList;

    void Start()
    {
        this.OnLoad();
    }

    private void OnDestroy()
    {
        this.stringList = null;
    }
    /// <summary>
    /// Entries already present, such as lines set in the Inspector, are kept instead of loading the
    /// file.
    /// </summary>
    protected virtual void OnLoad()
    {
        if (this.stringList.Length > 0)
        {
            return;
        }

        this._txtFile =(TextAsset)Resources.Load("CSV/InventoryText");
        this.fileFullPath = this._txtFile.text;
        this.nCount = 0;
        this.stringList= fileFullPath.Split('\n');
        Resources.UnloadAsset(this._txtFile);
    }

    public virtual void OnUpdateLoad()
    {
        if (this.stringList.Length > 0)
        {
            return;
        }

        this._txtFile = (TextAsset)Resources.Load("CSV/InventoryText");
        this.fileFullPath = this._txtFile.text;
        this.nCount = 0;
        this.stringList = fileFullPath.Split('\n');
        Resources.UnloadAsset(this._txtFile);
    }

    /// <summary>
    /// Example: an enum value of 3 returns the fourth line of the file. All five overloads share
    /// this lookup.
    /// </summary>
    public virtual string GetList(eTXT_ItemShop InTex) 
    {
        if (this.stringList.Length <= 0)
        {
            this.OnLoad();
        }

        return this.stringList[(int)InTex];
    }
    public virtual string GetList(eTXT_MAINMENU InTex)
    {
        if (this.stringList.Length <= 0)
        {
            this.OnLoad();
        }

        return this.stringList[(int)InTex];
    }
    public virtual string GetList(eTXT_InGame InTex)
    {
        if (this.stringList.Length <= 0)
        {
            this.OnLoad();
        }

        return this.stringList[(int)InTex];
    }
    public virtual string GetList(eTXT_StageList InTex)
    {
        if (this.stringList.Length <= 0)
        {
            this.OnLoad();
        }

        return this.stringList[(int)InTex];
    }
    public virtual string GetList(eTXT_SINARIO InTex)
    {
        if (this.stringList.Length <= 0)
        {
            this.OnLoad();
        }

        return this.stringList[(int)InTex];
    }
    public virtual int GetLength()
    {
        return this.stringList.Length;
    }
}
