/*
 * Reads three rows of brick layout for the current stage from a text resource, then drops bricks
 * along one randomly chosen row, reusing a pool of ten GameObjects. Start parses the rows into
 * m_Brick and m_BrickOption and subscribes OnBrickState. A MAKE_BRICK notification starts
 * OnMakeBrick, and CLEAR_ALL_BY_BOMB sleeps the children of every active brick. Each spawn step
 * picks a stage-dependent delay, a skull flag and an item from ItemsState, then configures a free
 * pool slot. When a "-" entry ends the row, it waits for all ten slots to go inactive, then posts
 * UPGRADE_CHECK and possibly STAGE_SUCCESS_CLEAR. The twin-phase toggle, its counter, the skull
 * flag, the item and the holding flag live in fields, so they carry over between spawns and
 * rounds; Start must run before any MAKE_BRICK arrives.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// Coroutines started here run on this component's GameObject and stop if that object is
/// deactivated or destroyed.
/// </summary>
public class PCreateBRManager : MonoBehaviour {
    /// <summary>
    /// Raised by the stage rules or random rolls in OnMakeBrick. When true, the next spawned brick
    /// is shown with the fixed value 15 and no item. It is cleared only after a brick actually
    /// spawns, so a flag raised while the target slot is busy carries over to the next successful
    /// spawn.
    /// </summary>
    bool m_bSkullAI;
    /// <summary>
    /// Set by ItemsState for the current spawn and passed to SetShowBricks unless the skull flag
    /// overrides it. It is reset to NONE at the top of every ItemsState call and at the start of
    /// each OnMakeBrick run.
    /// </summary>
    eIGAME_ITEM IneIGAME_ITEM;

    /// <summary>
    /// Used round-robin by index 0..MaxCount-1, so it needs at least MaxCount entries. Slot 0 is
    /// the one IETutorialStart watches.
    /// </summary>
    public GameObject[] m_objBrickArray;

    /// <summary>
    /// Which of the three layout rows is played (0..2). OnMakeBrick rerolls it and counts the coin
    /// total of that row again, after GetTotalCoin in Start read whatever value it held then.
    /// </summary>
    public int iSelectedType;
    /// <summary>
    /// Holds three rows of MAX columns, filled from the level file. Columns past the last parsed
    /// field stay null, so every row must contain an entry with "-" (such as -1) before those
    /// nulls. OnMakeBrick calls Contains on each entry it reaches, and calling Contains on null
    /// throws.
    /// </summary>
    private string[,] m_Brick;
    /// <summary>
    /// Runs parallel to m_Brick and holds the text after ':' in a field, or "-1" when the field has
    /// no ':'. It is read only above stage 70, by CheckBrickBomd.
    /// </summary>
    private string[,] m_BrickOption;

    /// <summary>
    /// Sum of per-entry points for the selected row, rebuilt from zero on each GetTotalCoin call.
    /// </summary>
    private int nTotalPoint;
    /// <summary>
    /// Chooses between the longer single delay (false) and the shorter twin delay (true) of the
    /// stage band. It flips when nCountY passes the band's limit and keeps its value from one round
    /// to the next.
    /// </summary>
    private bool m_bSitchTwinBrick;
    /// <summary>
    /// Counts spawn-loop steps since the last phase flip and goes back to 0 on each flip. It is not
    /// reset between rounds.
    /// </summary>
    private int nCountY;

    /// <summary>
    /// While true, ItemsState gives out no coin-bonus or life item. IEHoldingTime clears it after a
    /// delay, and some life branches clear it at once.
    /// </summary>
    private bool m_bHolding;

    /// <summary>
    /// Pool size, used both for the Brick_Index wrap-around and for the all-inactive end check.
    /// </summary>
    int MaxCount = 10;
    /// <summary>
    /// Number of columns per row. It also bounds the length scan, the spawn loop and GetTotalCoin.
    /// </summary>
    int MAX = 300;

    /// <summary>
    /// Every spawn step sets this from the stage band before it is used as the wait time. A value
    /// assigned in the Inspector therefore never reaches the spawn wait.
    /// </summary>
    public float fDelayTime = 2f;
    /// <summary>
    /// Start replaces this with the stage's fStageSpeedLV, and each spawned brick receives it
    /// through SetSpeed.
    /// </summary>
    public float nfSpeed = 7f;//낙하 속도

    private void OnDestroy() {
        // Undoes the AddObserver in Start, so the notification center holds no entry for a
        // destroyed component.
        DHNotificationCenter.instance.RemoveObserver(this, "OnBrickState");
    }

    // Use this for initialization
    void Start () {
        // The CSV pool must be loaded before the ZombieStageInfo lookup below.
        SingltonBase<DHGlobal>.Instance.LoadCSVData();    

        int m_nCurrentStage = TPlayerPrefs.GetInt("CurrentStage", 0);
        // A missing, zero or negative stored stage is treated as stage 1 and written back, so
        // OnMakeBrick reads 1 too.
        if (m_nCurrentStage <= 0) {
            m_nCurrentStage = 1;
            TPlayerPrefs.SetInt("CurrentStage", 1);
        }        

        // OnBrickState receives every "OnBrickState" post from now until OnDestroy.
        DHNotificationCenter.instance.AddObserver(this, OnBrickState, "OnBrickState");


        // The speed lookup uses the stage before the clamp below. A stage above 100 therefore
        // needs its own ZombieStageInfo entry, even though its layout file is clamped.
        nfSpeed = DHGlobal.s_ScriptCSVPool.ZombieStageInfo[m_nCurrentStage].fStageSpeedLV;
        // Stages above 100 load the stage-100 layout file; nfSpeed above keeps the unclamped
        // stage.
        if (m_nCurrentStage > 100) { 
            m_nCurrentStage = 100;            
        }
      
        // Fresh arrays on every Start: three rows, one per value iSelectedType can take.
        m_Brick = new string[3, MAX];
        m_BrickOption = new string[3, MAX];

        // For stage 7 this loads "Note/GameLevel_7". If no such resource exists, txt is null and
        // reading txt.text on the next lines throws.
        TextAsset txt = (TextAsset)Resources.Load("Note/GameLevel_" + m_nCurrentStage, typeof(TextAsset));

        StringReader sr = null;
        sr = new StringReader(txt.text);

        string Line;
        char cReading = ',';

        int i = 0;

        // Each text line becomes one row. A line with more than MAX (300) fields would index past
        // the array and throw.
        while ((Line = sr.ReadLine()) != null) {
            string[] Parse_01 = Line.Split(cReading);

            // Only the first three lines are used; any further lines are ignored.
            if (i >= 3)
                break;
            for (int j = 0; j < Parse_01.Length; j++) {
                // Quotes become spaces: the field "5:2" turns into " 5:2 ", which splits into " 5"
                // and "2 ". int.Parse accepts the surrounding spaces later.
                string str = Parse_01[j].Replace('"', ' ');
                // Only the first two ':' parts are kept, so "3:1:9" stores 3 as the brick and 1 as
                // the option.
                string[] strOption = str.Split(':');
                if (strOption.Length > 1) {
                    m_Brick[i, j] = strOption[0];
                    m_BrickOption[i, j] = strOption[1];
                }
                else {
                    // A field without ':' keeps its whole text, and "-1" marks the missing option.
                    m_Brick[i, j] = str;
                    m_BrickOption[i, j] = "-1";
                }
            }
            // The row index advances only after a full line has been stored, so it equals the
            // number of rows filled.
            i++;
        }

        // Runs while iSelectedType still holds its pre-roll value; OnMakeBrick counts again for the
        // row it rolls.
        GetTotalCoin();

        // Cleared here; OnMakeBrick sets it once the row's end marker is reached.
        SingltonBase<DHGlobal>.Instance.g_bFinsiNoteAll = false;
        m_bSkullAI = false;
    }

    /// <summary>
    /// The payload must unbox to ESTATE, so the poster has to send a boxed ESTATE or int. Any other
    /// type throws here.
    /// </summary>
    void OnBrickState(System.Object Inobj) {
        // Direct unbox of the notification payload.
        ESTATE state = (ESTATE)Inobj;
        // States other than these two are ignored.
        switch (state) {
            case ESTATE.MAKE_BRICK:
                // Started by name, so each MAKE_BRICK starts a separate run. Runs going at the
                // same time would share iSelectedType, the phase toggle, the skull flag and the
                // item field.
                StartCoroutine("OnMakeBrick");
                break;

            case ESTATE.CLEAR_ALL_BY_BOMB:
                OnExplodeAll();
                break;
        }
    }

    /// <summary>
    /// Checks each of the MaxCount pool slots and calls SetChildsSleep(true) on active ones only;
    /// inactive slots are left as they are.
    /// </summary>
    void OnExplodeAll() {
        for (int i = 0; i < MaxCount; i++) {
            if (m_objBrickArray[i].activeSelf) {
                m_objBrickArray[i].GetComponent<PBrick>().SetChildsSleep(true);
            }
        }
    }

   
    /// <summary>
    /// Spawns one row entry per free slot, waiting fDelayTime between steps. If the slot at
    /// Brick_Index is still active, nothing spawns, Index stays, and the same entry is tried at the
    /// next slot after the wait. After the end marker, it waits for the pool to empty, then posts
    /// the play-state notifications.
    /// </summary>
    IEnumerator OnMakeBrick() {

        // The whole run starts one frame after the notification.
        yield return new WaitForEndOfFrame();

        int nCount = 0;
        int Index = 0;
        int Brick_Index = 0;
        // Read again here without the clamp from Start, so stages above 100 fall into the final
        // else of the band chain below.
        int m_nCurrentStage = TPlayerPrefs.GetInt("CurrentStage", 0);

        // Integer Random.Range excludes its upper bound, so this yields 0, 1 or 2.
        iSelectedType = Random.Range(0, 3);
        // Recounts the coin total for the row just rolled, overwriting the value Start stored.
        GetTotalCoin();

        SingltonBase<DHGlobal>.Instance.g_fDataLength = 0f;
        SingltonBase<DHGlobal>.Instance.g_fCurrentDataPoint = 0f;

        // Length of the row's first entry.
        int iCount = m_Brick[iSelectedType, Index].Length;

        // Counts entries up to and including the first one containing "-1"; for the row 3,5,-1
        // g_fDataLength becomes 3. This scan looks for "-1", while the spawn loop below stops at
        // any "-".
        for (int i = 0; i < MAX; i++) {
            SingltonBase<DHGlobal>.Instance.g_fDataLength++;
            if (m_Brick[iSelectedType, i].Contains("-1"))
                break;
        }

        // Reset before the loop; every band below overwrites it before the first wait.
        fDelayTime = 2f;
        // Stage 1 runs the tutorial watcher alongside this loop.
        if (m_nCurrentStage == 1) {
            StartCoroutine("IETutorialStart");
        }

        // Clears any item left over from the previous run.
        IneIGAME_ITEM = eIGAME_ITEM.NONE;

        bool m_bWorking = true;
        // Ends when an entry containing "-" is reached; m_bWorking is cleared in that branch.
        while (m_bWorking && nCount < MAX) {
            int iTempBrickNumber = 0;
			// Any '-' in the entry makes it the end marker, so a negative number also ends the
			// row. Any other entry must parse as an integer: " 5" parses to 5, while text such as
			// "abc" throws a FormatException.
			if(m_Brick[iSelectedType, Index].Contains("-"))
			{
				iTempBrickNumber = -1;
			}
			else
			{
                iTempBrickNumber = int.Parse(m_Brick[iSelectedType, Index]);
			}
            

            // Stages 0 to 4 use 1.4 s single and 0.65 s twin delays. The counter rises on every
            // step in both phases, so each phase lasts five steps. On each flip, irnd of 81..99
            // (19 of 100 values) raises the skull flag.
            if (m_nCurrentStage >= 0 && m_nCurrentStage < 5)
            {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 1.4f;					
                }               
                else {
                    fDelayTime = 0.65f;
                }

                if (++nCountY > 4) {
                    m_bSitchTwinBrick = !m_bSitchTwinBrick;
                    int irnd = Random.Range(0, 100);
                    if (irnd > 80) {
                        m_bSkullAI = true;
                    }

                    nCountY = 0;
                }

                // These row positions always spawn a skull below stage 5. Index advances only on a
                // spawn, so the positions count spawned entries, and the check repeats while a
                // slot is busy.
                if (Index == 2 || Index == 4 || Index == 7 || Index == 9 || Index == 11) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 5 && m_nCurrentStage < 8) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 1.3f;
                    
                }
                else {
                    fDelayTime = 0.65f;
                }

                if (++nCountY > 2) {
                    m_bSitchTwinBrick = !m_bSitchTwinBrick;
                    int irnd = Random.Range(0, 100);
                    if (irnd > 70) {
                        m_bSkullAI = true;
                    }

                    nCountY = 0;
                }

                if (Index == 2 || Index == 5 || Index == 8 || Index == 11 || Index == 12 || Index == 15 || Index == 18 || Index == 21 || Index == 25 || Index == 27 || Index == 29) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 8 && m_nCurrentStage < 11) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 1.3f;

                    if (++nCountY > 2) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 65) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.65f;

                    if (++nCountY > 5) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 65) {
                            m_bSkullAI = true;
                        }
                    }
                }
                // Fixed skull positions for stages 8 to 10; no rule applies past index 33.
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 13 || Index == 15 || Index == 16 || Index == 18 || Index == 21 || Index == 25 || Index == 26 || Index == 27 || Index == 29 || Index == 30 || Index == 31 || Index == 33) {
                    m_bSkullAI = true;
                }
            }

            else if (m_nCurrentStage >= 11 && m_nCurrentStage < 14) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 1.2f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 65) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.5f;

                    if (++nCountY > 4) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 65) {
                            m_bSkullAI = true;
                        }
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 25 || Index == 26 || Index == 27 || Index == 29 || Index == 30 || Index == 31 || Index == 33) {
                    m_bSkullAI = true;
                }
                else if (Index > 33 && Index % 3 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 14 && m_nCurrentStage < 17) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 1.0f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 60) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.5f;

                    if (++nCountY > 3) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 60) {
                            m_bSkullAI = true;
                        }
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 25 || Index == 26 || Index == 27 || Index == 29 || Index == 30 || Index == 31 || Index == 33) {
                    m_bSkullAI = true;
                }
                else if (Index > 33 && Index % 3 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 17 && m_nCurrentStage < 21) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.9f;

                    if (++nCountY > 2) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 50) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.45f;

                    if (++nCountY > 10) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 50) {
                            m_bSkullAI = true;
                        }
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 25 || Index == 26 || Index == 27 || Index == 29 || Index == 30 || Index == 31 || Index == 33) {
                    m_bSkullAI = true;
                }
                else if (Index > 33 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 21 && m_nCurrentStage < 24) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.9f;

                    if (++nCountY > 2) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 45) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.45f;

                    if (++nCountY > 15) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 45) {
                            m_bSkullAI = true;
                        }
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 25 || Index == 26 || Index == 27 || Index == 29 || Index == 30 || Index == 31 || Index == 33) {
                    m_bSkullAI = true;
                }
                else if (Index > 33 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 24 && m_nCurrentStage < 31) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.85f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.4f;

                    if (++nCountY > 20) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 25 || Index == 26 || Index == 27 || Index == 29 || Index == 30 || Index == 31 || Index == 33) {
                    m_bSkullAI = true;
                }
                else if (Index > 33 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 31 && m_nCurrentStage < 35) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.8f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.38f;

                    if (++nCountY > 25) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 35 && m_nCurrentStage < 41) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.75f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.5f;

                    if (++nCountY > 30) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 41 && m_nCurrentStage < 45) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.7f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.45f;

                    if (++nCountY > 40) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 45 && m_nCurrentStage <= 50) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.7f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.4f;

                    if (++nCountY > 50) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 51 && m_nCurrentStage <= 56) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.65f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.35f;

                    if (++nCountY > 55) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 57 && m_nCurrentStage <= 60) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.6f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.35f;

                    if (++nCountY > 60) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 61 && m_nCurrentStage <= 70) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.6f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 40) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.3f;

                    if (++nCountY > 70) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 71 && m_nCurrentStage <= 80) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.6f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 35) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.25f;

                    if (++nCountY > 100) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else if (m_nCurrentStage >= 81 && m_nCurrentStage <= 90) {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.6f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 35) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.2f;

                    if (++nCountY > 100) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }
            else {
                if (!m_bSitchTwinBrick) {
                    fDelayTime = 0.3f;

                    if (++nCountY > 1) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                        int irnd = Random.Range(0, 100);
                        if (irnd > 35) {
                            m_bSkullAI = true;
                        }
                    }
                }
                else {
                    fDelayTime = 0.1f;

                    if (++nCountY > 100) {
                        m_bSitchTwinBrick = !m_bSitchTwinBrick;
                        nCountY = 0;
                    }
                }
                if (Index == 1 || Index == 3 || Index == 5 || Index == 8 || Index == 12 || Index == 15 || Index == 16 || Index == 17 || Index == 18 || Index == 21 || Index == 22 || Index == 23 || Index == 24 || Index == 25 || Index == 26 || Index == 27) {
                    m_bSkullAI = true;
                }
                else if (Index > 27 && Index % 2 == 0) {
                    m_bSkullAI = true;
                }
            }


            // A busy slot skips this block, so the entry waits for the next slot.
            if (iTempBrickNumber != -1) {
                if (!m_objBrickArray[Brick_Index].activeInHierarchy) {

                    // Speed is set before SetShowBricks and SetActive.
                    m_objBrickArray[Brick_Index].GetComponent<PBrick>().SetSpeed(nfSpeed);

                    // Picks IneIGAME_ITEM for this entry. It is called only when a slot is free,
                    // so a holding timer starts only for bricks that actually spawn.
                    ItemsState(m_nCurrentStage, Index);

                    // The skull flag overrides both the row's brick number and the chosen item.
                    if (m_bSkullAI) {
                        m_objBrickArray[Brick_Index].GetComponent<PBrick>().SetShowBricks(15, eIGAME_ITEM.NONE);
                    }
                    else
                        m_objBrickArray[Brick_Index].GetComponent<PBrick>().SetShowBricks(iTempBrickNumber, IneIGAME_ITEM);

                    // Above stage 70 the option column goes to the brick. It is "-1" for fields
                    // written without ':'.
                    if (m_nCurrentStage > 70) {
                        m_objBrickArray[Brick_Index].GetComponent<PBrick>().CheckBrickBomd(m_BrickOption[iSelectedType, Index]);
                    }

                    // Activated last, after speed, look and option are in place.
                    m_objBrickArray[Brick_Index].SetActive(true);

                    // Advances to the next row entry only after a successful spawn, and drops the
                    // skull flag so it applies to exactly one brick.
                    Index++;
                    m_bSkullAI = false;
                }
            }
            else {
                // The end marker spawns no brick. It only sets the finish flag and stops the loop.
                SingltonBase<DHGlobal>.Instance.g_bFinsiNoteAll = true;
                m_bWorking = false;
            }


            // Waits for the delay chosen by the stage band.
            yield return new WaitForSeconds(fDelayTime);

            // Bricks that have fallen below local y -2000 are deactivated and moved back to local
            // zero, which frees their slots for reuse.
            for (int i = 0; i < MaxCount; i++) {
                if (m_objBrickArray[i].transform.localPosition.y < -2000) {
                    m_objBrickArray[i].SetActive(false);
                    m_objBrickArray[i].transform.localPosition = Vector3.zero;
                }
            }

            // Wraps 0..9 back to 0, and also advances after a busy slot.
            if (++Brick_Index >= MaxCount) {
                Brick_Index = 0;
            }
            
            // While DHGlobal's m_bPause is set, the loop holds and checks once per frame.
            while(SingltonBase<DHGlobal>.Instance.m_bPause) {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForEndOfFrame();
        
        // Every 0.25 s this recycles fallen bricks and counts inactive slots. It ends once all
        // MaxCount slots are inactive in a single pass, or if g_bFinsiNoteAll is cleared.
        bool m_bCheckEnd = false;
        while (!m_bCheckEnd && SingltonBase<DHGlobal>.Instance.g_bFinsiNoteAll) {
            int nCountEnd = 0;
            for (int i = 0; i < MaxCount; i++) {
                if (m_objBrickArray[i].transform.localPosition.y < -2000) {
                    m_objBrickArray[i].SetActive(false);
                    m_objBrickArray[i].transform.localPosition = Vector3.zero;
                }

                if (m_objBrickArray[i].activeSelf == false) {
                    nCountEnd++;
                    if(MaxCount <= nCountEnd) {
                        m_bCheckEnd = true;
                    }
                }
            }
            yield return new WaitForSeconds(0.25f);
        }

        // UPGRADE_CHECK goes out first. Success is posted two seconds later, and only if the
        // finish flag is still set then.
        DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.UPGRADE_CHECK);


        yield return new WaitForSeconds(2.0f);

        if (SingltonBase<DHGlobal>.Instance.g_bFinsiNoteAll) {
            DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.STAGE_SUCCESS_CLEAR);
        }




    }

    /// <summary>
    /// Runs alongside the stage-1 spawn loop. Until m_bTutorial turns true, it checks slot 0 every
    /// frame, and whenever that brick is below local y -472 it adds the tutorial ring and posts
    /// TUTORIAL_START. That happens again on each frame the brick stays that low. Once the tutorial
    /// flag is set, TUTORIAL_FINISH is posted only if slot 0 has no active children.
    /// </summary>
    IEnumerator IETutorialStart() {
        yield return new WaitForEndOfFrame();
        while (SingltonBase<DHGlobal>.Instance.m_bTutorial == false) {
            if (m_objBrickArray[0].transform.localPosition.y < -472) {
                m_objBrickArray[0].GetComponent<PBrick>().AddSmallRingForTutorial();
                DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.TUTORIAL_START);
            }
            yield return new WaitForEndOfFrame();
        }

        if (SingltonBase<DHGlobal>.Instance.m_bTutorial == true && m_objBrickArray[0].GetComponent<PBrick>().GetActiveChildCount() <= 0) {
            DHNotificationCenter.instance.PostNotification("OnGamePlayState", ESTATE.TUTORIAL_FINISH);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Clears the item hold after finTime seconds. Each run clears the flag when its own wait ends.
    /// </summary>
    IEnumerator IEHoldingTime(float finTime) {
        yield return new WaitForSeconds(finTime);
        m_bHolding = false;
    }

    /// <summary>
    /// Chooses IneIGAME_ITEM for row position index from the stage band. Enemy items go to fixed
    /// index patterns, each with a chance to become SKULL_X. Other positions roll 50/50 between a
    /// coin bonus and a life, and both are gated by m_bHolding, which then blocks those items for a
    /// band-specific number of seconds. Stage 1 matches no branch and keeps NONE.
    /// </summary>
    void ItemsState(int currentStage, int index) {
        int nRandom = 0;
        IneIGAME_ITEM = eIGAME_ITEM.NONE;
        // Stage 2 gives SKULL_X for rolls 0..20, 21 of 100 values, and NONE otherwise.
        if (currentStage == 2)
        {
            nRandom = Random.Range(0, 100);
            if (nRandom <= 20)
            {
                IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
            }
            return;
        }

        if (currentStage >= 3 && currentStage <= 5) {   //초급
            nRandom = Random.Range(0, 100);

            // The upper half sets an enemy at positions 3, 10 or 12. A second roll of 80..99 then
            // overrides with SKULL_X at any position.
            if (nRandom >= 50) {

                if (index == 3 || index == 10 || index == 12) {
                    IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1;                    
                }
                nRandom = Random.Range(0, 100);
                if (nRandom >= 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;                    
                }
            }
            else if (nRandom < 50) {
                if (m_bHolding)
                    return;

                m_bHolding = true;
                StartCoroutine("IEHoldingTime", 7);

                //코인 상승
                IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                
                if (nRandom <= 20)
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
            }                      
        }
        else if (currentStage > 5 && currentStage <= 10) {
            // For stages 6 to 10, positions 2, 7, 10 and 15 get an enemy with a 22% SKULL_X chance
            // (78..99). At other positions, rolls of 50 and above give nothing.
            if (index == 2 || index == 7 || index == 10 || index == 15) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1;                
                nRandom = Random.Range(0, 100);
                if (nRandom >= 78) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 7);
                    IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                    
                    // Within the 0..49 range, rolls of 0..25 swap the coin bonus for SKULL_X. The
                    // seven-second hold has already started either way.
                    if (nRandom <= 25)
                        IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;

                }
            }
        }
        else if (currentStage > 10 && currentStage <= 16) {
            // For stages 11 to 16, position 2 and every multiple of 3, including 0, get an enemy
            // with a 25% SKULL_X chance.
            if (index == 2 || index % 3 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1;                
                nRandom = Random.Range(0, 100);
                if (nRandom >= 75) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 6);
                    // A second roll splits the coin evenly between 50 and 100, under a six-second
                    // hold.
                    nRandom = Random.Range(0, 100);
                    if (nRandom < 50) {

                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                        
                    }
                    else {
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    }
                }
                else {
                    // The hold is checked before the life count.
                    if (m_bHolding)
                        return;

                    m_bHolding = true;

                    // A stored life count of 2 or more swaps the life item for a possible SKULL_X
                    // and gives the hold back. This reuses the first roll, which is already 50..99
                    // here.
                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        m_bHolding = false;
                        if (nRandom >= 75) {
                            IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                        }
                        return;
                    }

                    // The hold timer starts only when a life item is actually given.
                    StartCoroutine("IEHoldingTime", 6);

                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 16 && currentStage <= 21) {
            // For stages 17 to 21, enemy positions have a 20% SKULL_X chance (80..99), and holds
            // last five seconds.
            if (index == 2 || index % 3 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1;                
                nRandom = Random.Range(0, 100);
                if (nRandom >= 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 5);
                    nRandom = Random.Range(0, 100);
                    if (nRandom < 50) {

                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                        
                    }
                    else {
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    }
                }
                else {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;

                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        m_bHolding = false;
                        // With two or more lives, first rolls of 70..99 (30 of the 50 values
                        // reaching here) give SKULL_X instead of a life.
                        if (nRandom >= 70) {
                            IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                        }
                        return;
                    }

                    StartCoroutine("IEHoldingTime", 5);

                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 21 && currentStage <= 30)
        {
            // Stages 22 to 30 keep the multiples-of-3 rule. It is tested first, so ENEMY_LV_2 goes
            // only to multiples of 7 not divisible by 3, such as 7, 14 and 28 but not 21.
            if (index == 2 || index % 3 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1; 
                nRandom = Random.Range(0, 100);
                if (nRandom >= 75) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2;                
                nRandom = Random.Range(0, 100);
                // Rolls of 0..50 (51 values) make this LV_2 position a SKULL_X.
                if (nRandom <= 50) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    // Holds in this band last four seconds.
                    StartCoroutine("IEHoldingTime", 4);
                    nRandom = Random.Range(0, 100);
                    if (nRandom < 50) {

                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                        
                    }
                    else {
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    }
                }
                else {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;

                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        m_bHolding = false;
                        if (nRandom >= 80) {
                            IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                        }
                        return;
                    }

                    StartCoroutine("IEHoldingTime", 4);

                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 30 && currentStage <= 40)
        {
            // Stages 31 to 40 use the same position patterns with 20% and 24% SKULL_X chances and
            // three-second holds.
            if (index == 2 || index % 3 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1; 
                nRandom = Random.Range(0, 100);
                if (nRandom >= 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2; 
                nRandom = Random.Range(0, 100);
                if (nRandom >= 75) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 3);
                    nRandom = Random.Range(0, 100);
                    if (nRandom < 50) {

                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50; 
                    }
                    else {
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    }
                }
                else {
                    // Here the life count is read before the hold check, so with two or more lives
                    // this branch returns without reading or setting m_bHolding.
                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        if (nRandom >= 80) {
                            IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                        }
                        return;
                    }


                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 3);

                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }

        }
        else if (currentStage > 40 && currentStage <= 50)
        {

            // From stage 41, multiples of 5 take the place of multiples of 3 and are tested first,
            // then 7, then 11. For example, 35 gives LV_1, 14 gives LV_2, 22 gives LV_3, and 77
            // gives LV_2.
            if (index == 2 || index % 5 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1; 
                nRandom = Random.Range(0, 100);
                // The strict comparisons give 19%, 24% and 29% SKULL_X chances across the three
                // enemy levels.
                if (nRandom > 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 75) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 11 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_3; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 70) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 3);
                    nRandom = Random.Range(0, 100);
                    // In this band the coin is 100 or 200, split evenly.
                    if (nRandom < 50) {

                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;                         
                    }
                    else {
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_200;                        
                    }
                }
                else {
                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        // This branch is reached only with a first roll of 50..99, so with two or
                        // more lives the result is always COIN_CONUS_100.
                        if (nRandom >= 50) {
                            IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                        }                        
                        return;
                    }

                    if (m_bHolding)
                        return;

                    m_bHolding = true;

                    StartCoroutine("IEHoldingTime", 3);
                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 50 && currentStage <= 60)
        {

            // Stages 51 to 60 give a 19% SKULL_X chance (81..99) at all three enemy levels, with
            // two-second holds.
            if (index == 2 || index % 5 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 11 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_3; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 2);
                    nRandom = Random.Range(0, 100);
                    // Roll 1..29 gives 50, 30..69 gives 100, and 0 or 70..99 gives 200.
                    if (nRandom > 0 && nRandom < 30)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;
                    else if (nRandom >= 30 && nRandom < 70)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    else
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_200;                   
                }
                else {

                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        if (nRandom >= 50) {
                            IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                        }                        
                        return;
                    }

                    if (m_bHolding)
                        return;

                    m_bHolding = true;

                    StartCoroutine("IEHoldingTime", 2);
                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 60 && currentStage <= 70)
        {
            // Stages 61 to 70 map multiples of 5 to ENEMY_LV_3 and multiples of 13 to ENENMY_LV_1.
            // Coin holds last two seconds and life holds one.
            if (index == 2 || index % 5 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_3; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2;
                nRandom = Random.Range(0, 100);
                if (nRandom > 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 13 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 80) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 2);
                    nRandom = Random.Range(0, 100);
                    if (nRandom > 0 && nRandom < 30)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;
                    else if (nRandom >= 30 && nRandom < 70)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    else
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_200;                    
                }
                else {

                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        if (nRandom >= 50) {
                            IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                        }
                        return;
                    }

                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 1);
                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 70 && currentStage <= 80) {

            // Stages 71 to 80 give SKULL_X chances of 29%, 39% and 49% for multiples of 5, 7 and
            // 13.
            if (index == 2 || index % 5 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1;
                nRandom = Random.Range(0, 100);
                if (nRandom > 70) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 60) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 13 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_3; 
                nRandom = Random.Range(0, 100);
                if (nRandom > 50) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 2);
                    nRandom = Random.Range(0, 100);
                    // The coin mapping is reversed from earlier bands: 1..29 gives 200, 30..69
                    // gives 100, and 0 or 70..99 gives 50.
                    if (nRandom > 0 && nRandom < 30)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_200;
                    else if (nRandom >= 30 && nRandom < 70)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    else
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                    
                }
                else {

                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        if (nRandom >= 50) {
                            IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                        }                       
                        return;
                    }

                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 1);
                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 80 && currentStage <= 90)
        {

            // Stages 81 to 90 give both multiples of 5 and of 13 ENEMY_LV_3. Every enemy position
            // has a 59% SKULL_X chance (41..99), and holds last one second.
            if (index == 2 || index % 5 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_3;
                nRandom = Random.Range(0, 100);
                if (nRandom > 40) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2;
                nRandom = Random.Range(0, 100);
                if (nRandom > 40) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 13 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_3;
                nRandom = Random.Range(0, 100);
                if (nRandom > 40) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 1);
                    nRandom = Random.Range(0, 100);
                    if (nRandom > 0 && nRandom < 30)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_200;
                    else if (nRandom >= 30 && nRandom < 70)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    else
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                    
                }
                else {

                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        if (nRandom >= 50) {
                            IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                        }                        
                        return;
                    }

                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 1);

                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
        else if (currentStage > 90) {

            // Stages above 90 give a 69% SKULL_X chance (31..99) at every enemy position.
            // Multiples of 11 that are not multiples of 5 or 7 get ENENMY_LV_1.
            if (index == 2 || index % 5 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_3;                
                nRandom = Random.Range(0, 100);
                if (nRandom > 30) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 7 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENEMY_LV_2;
                nRandom = Random.Range(0, 100);
                if (nRandom > 30) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else if (index % 11 == 0) {
                IneIGAME_ITEM = eIGAME_ITEM.ENENMY_LV_1;
                nRandom = Random.Range(0, 100);
                if (nRandom > 30) {
                    IneIGAME_ITEM = eIGAME_ITEM.SKULL_X;
                }
            }
            else {
                nRandom = Random.Range(0, 100);
                if (nRandom < 50) {
                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 1);
                    nRandom = Random.Range(0, 100);
                    if (nRandom > 0 && nRandom < 30)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_200;
                    else if (nRandom >= 30 && nRandom < 70)
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                    else
                        IneIGAME_ITEM = eIGAME_ITEM.COIN_BONUS_50;                    
                }
                else {

                    int nLife = TPlayerPrefs.GetInt("Life", 0);
                    if (nLife >= 2) {
                        if (nRandom >= 50) {
                            IneIGAME_ITEM = eIGAME_ITEM.COIN_CONUS_100;
                        }
                        return;
                    }

                    if (m_bHolding)
                        return;

                    m_bHolding = true;
                    StartCoroutine("IEHoldingTime", 1);
                    IneIGAME_ITEM = eIGAME_ITEM.LIFE_1;
                }
            }
        }
    }

    /// <summary>
    /// Adds points over row iSelectedType until the first value of 0 or below: one point for 1..4,
    /// two for 5..10, three for 11..14, and none above 14, though the scan goes on. For the row
    /// 3,7,12,-1 that is 1+2+3 = 6, stored as 12. A row with no such value is scanned across all
    /// MAX columns.
    /// </summary>
    void GetTotalCoin() {
        nTotalPoint = 0;
        for (int i = 0; i < MAX; i++) {
            string nCount = m_Brick[iSelectedType, i];

            // Null or empty entries are logged and replaced by a random 1..3 (integer upper bound
            // excluded), so each one counts as one point.
            if (string.IsNullOrEmpty(nCount)) {
                Debug.LogError("m_Brick[ " + iSelectedType + "," + i + "]:" + m_Brick[iSelectedType, i] + "nCount:" + nCount);
                nCount = Random.Range(1, 4).ToString();
                Debug.LogError("nCount>>>>>>>>" + nCount);
            }

            // The entry must parse as an integer. A field such as "-" on its own would throw here,
            // although OnMakeBrick treats it as an end marker.
            int iCount = int.Parse(nCount);
            if (iCount <= 0) {
                break;
            }
            if (iCount > 0 && iCount <= 4) {
                nTotalPoint++;
            }
            else if (iCount > 4 && iCount <= 10) {
                nTotalPoint += 2;
            }
            else if (iCount > 10 && iCount <= 14) {
                nTotalPoint += 3;
            }
        }

        // Stored doubled.
        TPlayerPrefs.SetInt("TotalStageMaxCoin", nTotalPoint * 2);
    }
}
