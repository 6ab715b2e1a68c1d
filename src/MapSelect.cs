/*
 * Drives a map-selection and shop screen. Start positions the rank panels, banner and shop from
 * the static flags in MenuControl, fills the widgets through FreshState and freshData, and wires
 * the button delegates. Picking a map writes the static mapID, and picking a rank writes
 * currentRank before loading the scene "level" + mapID. Purchases in YesBUY move values between
 * MenuControl.playerTotalGold and the item counters, and write each changed value to PlayerPrefs
 * as a string encrypted by SecurityCode. The static fields here and in MenuControl act as state
 * shared with other scenes, so the order of writes matters.
 */
using System;
using UnityEngine;
[Serializable()]
public class MapSelect : MonoBehaviour
{
    /// <summary>
    /// Sets the defaults for the instance fields. Unity deserializes inspector values after
    /// construction, so the public label positions may be replaced by scene data.
    /// </summary>
    public MapSelect() {
        this.isGoldAdd = true;
        lableOriginX= 14;
        lableMoveX= 12;
        tempToRe = "0";
    }
    /// <summary>
    /// Selected map. 0 is the "New" map and 1 to 3 are the numbered maps; it is static so the
    /// loaded level scene can read it. Every switch in this class ignores other values.
    /// </summary>
    public static int mapID = 1;
    
    /// <summary>
    /// Mirrors the autoAim toggle: AutoFreeSwitch writes it and FreshState copies it back into the
    /// toggle's state.
    /// </summary>
    public static bool isAutoAim;
    
    /// <summary>
    /// Rank from 1 to 9, set by the TapRank methods just before the level scene loads.
    /// </summary>
    public static int currentRank = 1;
    
    /// <summary>
    /// Set by FreshState per map: 1.2 for maps 0 and 1, 1.4 for map 2 and 1.6 for map 3.
    /// </summary>
    public static float bluePublicSpeed = 1.2f;
    
    /// <summary>
    /// Guards YesRateGame so its gold reward is paid at most once per instance of this screen.
    /// </summary>
    bool isGoldAdd;
    
    public static int isShowRateOnce;
    
    public Transform mapLableNew;
    
    public Transform mapLable1;
    
    public Transform mapLable2;
    
    public Transform mapLable3;
    
    public Transform ranksTr1;
    
    public Transform ranksTr2;
    
    public Transform ranksTr3;
    
    public Transform ranksTrNew;
    
    public Transform bannerTr;
    
    public GameObject startButton;
    
    public GameObject suoButton;
    
    /// <summary>
    /// Nine buttons per map, indexed 0 to 8 for ranks 1 to 9. FreshState uses rankBtn for map 1,
    /// rankBtn2 for map 2, rankBtn3 for map 3 and rankBtnNew for map 0.
    /// </summary>
    public UIStateToggleBtn[] rankBtn;
    
    public UIStateToggleBtn[] rankBtn2;
    
    public UIStateToggleBtn[] rankBtn3;
    
    public UIStateToggleBtn[] rankBtnNew;
    
    public UIStateToggleBtn backGP;
    
    public UIStateToggleBtn autoAim;
    
    public MeshRenderer backTextRen;
    
    /// <summary>
    /// MoveMapLable puts the selected map's label at x = lableMoveX and every other label at x =
    /// lableOriginX.
    /// </summary>
    public float lableOriginX;
    
    public float lableMoveX;
    
    public SpriteText finalWave;
    
    public SpriteText highestScore;
    
    public UIScrollList list;
    
    /// <summary>
    /// Price and quantity of the current YesBUY branch. The quantity 100000 puts a counter well
    /// past the 10000 threshold at which freshData shows "oo".
    /// </summary>
    int itemPrice;
    
    int itemTimes;
    
    public Transform shopTr;
    
    public Transform dialogTr;
    
    public Transform dialogNoMoneyTr;
    
    public Transform dialogRateGameTr;
    
    public SpriteText totalGoldTx;
    
    public SpriteText BRNumTx;
    
    public SpriteText FireNumTx;
    
    public SpriteText WaveNumTx;
    
    public SpriteText GreenNumTx;
    
    public SpriteText SandanNumTx;
    
    public GameObject YellowNumIcon;
    
    public GameObject BRNumIcon;
    
    public GameObject FireNumIcon;
    
    public GameObject WaveNumIcon;
    
    public GameObject GreenNumIcon;
    
    public GameObject SandanNumIcon;
    
    public GameObject suitIcon;
    
    UIStateToggleBtn suitToggleBtn;
    
    UIRadioBtn YellowRadio;
    
    UIRadioBtn BRRadio;
    
    UIRadioBtn FireRadio;
    
    UIRadioBtn WaveRadio;
    
    UIRadioBtn GreenRadio;
    
    UIRadioBtn SandanRadio;
    
    public GameObject[] heartIcon;
    
    public SpriteText bloodPrice;
    
    /// <summary>
    /// Bullet type of the last bullet item bought, from 1 to 5. YesBUY copies it into
    /// MenuControl.currentBBID when it is above 0. It is not reset between purchases, so after one
    /// bullet purchase every later YesBUY call applies that type again.
    /// </summary>
    int newBulletID;
    
    public ShopControl shopShow;
    
    /// <summary>
    /// Working copy of a map's packed rank digits. FreshState consumes it one decimal digit at a
    /// time, so the MenuControl value stays unchanged.
    /// </summary>
    int rankState;
    
    int thisRankState;
    
    int num;
    
    Transform backTr;
    
    /// <summary>
    /// Zero-based index of the first rank digit equal to 5, or 9 when none is found. Rank N may
    /// start only when N &lt;= maxRankAva.
    /// </summary>
    int maxRankAva;
    
    bool isMaxFound;
    
    /// <summary>
    /// While true, the next TapMap call leaves backGP in its current state. Each TapMap call clears
    /// it.
    /// </summary>
    bool isDirectBG;
    
    /// <summary>
    /// Encrypts every value written to PlayerPrefs by this class. It is created in Start, so no
    /// encrypted write can happen before Start runs.
    /// </summary>
    SecurityCode Recode;
    
    /// <summary>
    /// Scratch holder for the last encrypted string, reused by every persist step.
    /// </summary>
    String tempToRe;
    
    bool isBuyingsome;
    
    /// <summary>
    /// Together with isBackFrozen, this debounces the Escape key in Update for 0.5 seconds.
    /// </summary>
    float timeAccumulated;
    
    bool isBackFrozen;
    
    /// <summary>
    /// Builds the screen. It places the panels for the current mode, refreshes the rank and shop
    /// widgets, numbers the 17 shop list items, and shows either the shop or an ad. It then
    /// restores the suit toggle and the bullet radio from MenuControl and registers their
    /// delegates.
    /// </summary>
    void Start() {
        MenuControl.isInitial = true;
        this.Recode = new SecurityCode();
        this.backTr = backGP.gameObject.GetComponent<Transform>();
        this.backTextRen.enabled = false;
        this.MoveMapLable();
        this.backGP.SetValueChangedDelegate(MapChoice);
        this.autoAim.SetValueChangedDelegate(AutoFreeSwitch);
        // In adventure mode, the panel of the current map is set to y 0, the other three are
        // parked at y 30, and the banner is parked as well. Outside adventure mode, every rank
        // panel is parked and the banner is set to y 0.
        if(MenuControl.isAdventure) {
            if(mapID == 0) {
                this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 0, this.ranksTrNew.position.z);
                this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 30, this.ranksTr3.position.z);
                this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 30, this.ranksTr2.position.z);
                this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 30, this.ranksTr1.position.z);
            } else {
                if(mapID == 1) {
                    this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 0, this.ranksTr1.position.z);
                    this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 30, this.ranksTr3.position.z);
                    this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 30, this.ranksTr2.position.z);
                    this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 30, this.ranksTrNew.position.z);
                } else {
                    if(mapID == 2) {
                        this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 0, this.ranksTr2.position.z);
                        this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 30, this.ranksTr3.position.z);
                        this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 30, this.ranksTr1.position.z);
                        this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 30, this.ranksTrNew.position.z);
                    } else {
                        if(mapID == 3) {
                            this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 0, this.ranksTr3.position.z);
                            this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 30, this.ranksTr1.position.z);
                            this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 30, this.ranksTr2.position.z);
                            this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 30, this.ranksTrNew.position.z);
                        }
                    }
                }
            }
            this.bannerTr.position = new Vector3(this.bannerTr.position.x, 30, this.bannerTr.position.z);
        } else {
            this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 30, this.ranksTr3.position.z);
            this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 30, this.ranksTr2.position.z);
            this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 30, this.ranksTr1.position.z);
            this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 30, this.ranksTrNew.position.z);
            this.bannerTr.position = new Vector3(this.bannerTr.position.x, 0, this.bannerTr.position.z);
        }
        // SetBackGP must run before FreshState, so that backGP shows the map whose ranks
        // FreshState is about to fill in.
        this.SetBackGP();
        this.FreshState();
        // Tags each of the 17 list items with its index. YesBUY reads this tag as the item id, so
        // the scene's sceneItems order must match YesBUY's branches 0 to 16.
        for(var i= 0; i < 17; i++) {
            UIListItem listItem = this.list.sceneItems[i].GetComponent<UIListItem>();
            listItem.data = i;
        }
        // Selects item 0 so YesBUY has an item to read even before the player taps one.
        this.list.SetSelectedItem(0);
        this.freshData();
        this.shopShow.FreshShopItem();
        // When the screen opens straight into the shop, the shop is slid to x 0, the ad is hidden,
        // and the rate counter is advanced.
        if(MenuControl.isShop) {
            this.shopTr.position = new Vector3(0, this.shopTr.position.y, this.shopTr.position.z);
            adControl.hideAd();
            // The rate dialog shows only when the counter equals exactly 5. The check runs before
            // the increment, so counts 0 to 4 each add one per shop visit and the fifth visit
            // after that finds 5.
            if(MenuControl.ShowRateGameNum == 5) {
                this.ShowRateDialog();
            }
            // The counter is persisted only while it is below 5. At 5 it stops growing, and the
            // dialog reappears on each shop entry until YesRateGame moves it further.
            if(MenuControl.ShowRateGameNum < 5) {
                MenuControl.ShowRateGameNum = MenuControl.ShowRateGameNum + 1;
                this.tempToRe = this.Recode.Encrypt(MenuControl.ShowRateGameNum.ToString());
                PlayerPrefs.SetString("pfz", this.tempToRe);
            }
        } else {
            // Outside the shop, the shop panel is slid to x 100 and an ad is shown.
            this.shopTr.position = new Vector3(100, this.shopTr.position.y, this.shopTr.position.z);
            adControl.showAd(0);
        }
        // The radio and toggle components are looked up on the icon objects, so each icon needs
        // those components attached.
        this.YellowRadio = this.YellowNumIcon.GetComponent<UIRadioBtn>();
        this.BRRadio = this.BRNumIcon.GetComponent<UIRadioBtn>();
        this.FireRadio = this.FireNumIcon.GetComponent<UIRadioBtn>();
        this.WaveRadio = this.WaveNumIcon.GetComponent<UIRadioBtn>();
        this.GreenRadio = this.GreenNumIcon.GetComponent<UIRadioBtn>();
        this.SandanRadio = this.SandanNumIcon.GetComponent<UIRadioBtn>();
        this.suitToggleBtn = this.suitIcon.GetComponent<UIStateToggleBtn>();
        this.suitToggleBtn.SetValueChangedDelegate(SuitOn);
        // suitFlag 1 maps to toggle state 0 and -1 maps to state 1, which is the inverse of
        // SuitOn. A suitFlag of 0 leaves the toggle untouched.
        if(MenuControl.suitFlag == 1) {
            this.suitToggleBtn.SetToggleState(0);
        } else {
            if(MenuControl.suitFlag == -1) {
                this.suitToggleBtn.SetToggleState(1);
            }
        }
        // Selects the radio that matches the stored bullet id 0 to 5. This runs before the
        // delegates are registered, so this initial selection does not pass through
        // RadioButtonSelected.
        var val= MenuControl.currentBBID;
        if(val == 0) {
            this.YellowRadio.Value = true;
        } else {
            if(val == 1) {
                this.BRRadio.Value = true;
            } else {
                if(val == 2) {
                    this.FireRadio.Value = true;
                } else {
                    if(val == 3) {
                        this.WaveRadio.Value = true;
                    } else {
                        if(val == 4) {
                            this.GreenRadio.Value = true;
                        } else {
                            if(val == 5) {
                                this.SandanRadio.Value = true;
                            }
                        }
                    }
                }
            }
        }
        this.YellowRadio.SetValueChangedDelegate(RadioButtonSelected);
        this.BRRadio.SetValueChangedDelegate(RadioButtonSelected);
        this.FireRadio.SetValueChangedDelegate(RadioButtonSelected);
        this.WaveRadio.SetValueChangedDelegate(RadioButtonSelected);
        this.GreenRadio.SetValueChangedDelegate(RadioButtonSelected);
        this.SandanRadio.SetValueChangedDelegate(RadioButtonSelected);
        // The data tags 0 to 5 are what RadioButtonSelected writes into MenuControl.currentBBID,
        // so they must match the ids tested above.
        this.YellowRadio.data = 0;
        this.BRRadio.data = 1;
        this.FireRadio.data = 2;
        this.WaveRadio.data = 3;
        this.GreenRadio.data = 4;
        this.SandanRadio.data = 5;
    }
    
    /// <summary>
    /// Handles the back key each frame. It goes back to the menu, or leaves the shop when
    /// MenuControl.isShop is set.
    /// </summary>
    void Update() {
        // GetKey is true on every frame the key is held. isBackFrozen lets one press act only once
        // within 0.5 seconds.
        if(Input.GetKey(KeyCode.Escape) && !this.isBackFrozen) {
            this.isBackFrozen = true;
            if(!MenuControl.isShop) {
                this.BackMenu();
            } else {
                this.ShopOut();
            }
        }
        // Time accumulates only while frozen. For example, at 60 fps about 31 frames pass (31 ×
        // 0.0167 ≈ 0.52) before the key is accepted again.
        if(this.isBackFrozen) {
            this.timeAccumulated += Time.deltaTime;
            if(this.timeAccumulated > 0.5f) {
                this.timeAccumulated = 0f;
                this.isBackFrozen = false;
            }
        }
    }
    
    /// <summary>
    /// Sets the backGP toggle to the state named "map" + mapID for ids 0 to 3. Any other id leaves
    /// it unchanged.
    /// </summary>
    public virtual void SetBackGP() {
        var id = mapID;
        if(id == 0) {
            this.backGP.SetToggleState("map0");
        } else {
            if(id == 1) {
                this.backGP.SetToggleState("map1");
            } else {
                if(id == 2) {
                    this.backGP.SetToggleState("map2");
                } else {
                    if(id == 3) {
                        this.backGP.SetToggleState("map3");
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Redraws the rank buttons and stats for mapID and sets bluePublicSpeed. For each map, the
    /// stored rank value is split into nine decimal digits, lowest digit first, and each digit
    /// becomes the toggle state of one button. Maps 2 and 3 also depend on
    /// MenuControl.currentMaxLevel. The autoAim toggle is synced at the end.
    /// </summary>
    public virtual void FreshState() {
        // This reset means that a map with no digit 5 allows all nine ranks.
        this.maxRankAva = 9;
        if(mapID == 0) {
            this.rankState = MenuControl.rankLevelNew;
            bluePublicSpeed = 1.2f;
            this.MoveMapLable();
            this.isMaxFound = false;
            this.num = 0;
            // Example: rankLevel1 = 555555321 gives digits 1, 2 and 3 for buttons 0 to 2, then 5
            // at button 3. So maxRankAva becomes 3 and TapRank1 to TapRank3 can load the level.
            while(this.num < 9) {
                this.thisRankState = this.rankState % 10;
                this.rankState /= 10;
                this.rankBtnNew[this.num].SetToggleState(this.thisRankState.ToString());
                // A digit of 5 blanks the button's text. Only the first 5 found sets maxRankAva,
                // and later digits are still drawn.
                if(this.thisRankState == 5) {
                    this.rankBtnNew[this.num].Text = " ";
                    if(!this.isMaxFound) {
                        this.isMaxFound = true;
                        this.maxRankAva = this.num;
                    }
                } else {
                    this.rankBtnNew[this.num].Text = (this.num + 1).ToString();
                }
                this.num = this.num + 1;
            }
            // Maps 0 and 1 always show their stats and the start button. Maps 2 and 3 do so only
            // when currentMaxLevel has reached them.
            this.finalWave.Text = "Final Wave:" + MenuControl.finalWaveNew;
            this.highestScore.Text = "Highest Score:" + MenuControl.highestScoreNew;
            this.startButton.SetActiveRecursively(true);
            this.suoButton.SetActiveRecursively(false);
        } else {
            if(mapID == 1) {
                this.rankState = MenuControl.rankLevel1;
                bluePublicSpeed = 1.2f;
                this.MoveMapLable();
                this.isMaxFound = false;
                this.num = 0;
                while(this.num < 9) {
                    this.thisRankState = this.rankState % 10;
                    this.rankState /= 10;
                    this.rankBtn[this.num].SetToggleState(this.thisRankState.ToString());
                    if(this.thisRankState == 5) {
                        this.rankBtn[this.num].Text = " ";
                        if(!this.isMaxFound) {
                            this.isMaxFound = true;
                            this.maxRankAva = this.num;
                        }
                    } else {
                        this.rankBtn[this.num].Text = (this.num + 1).ToString();
                    }
                    this.num = this.num + 1;
                }
                this.finalWave.Text = "Final Wave:" + MenuControl.finalWave1;
                this.highestScore.Text = "Highest Score:" + MenuControl.highestScore1;
                this.startButton.SetActiveRecursively(true);
                this.suoButton.SetActiveRecursively(false);
            } else {
                if(mapID == 2) {
                    this.rankState = MenuControl.rankLevel2;
                    bluePublicSpeed = 1.4f;
                    this.MoveMapLable();
                    this.isMaxFound = false;
                    this.num = 0;
                    while(this.num < 9) {
                        this.thisRankState = this.rankState % 10;
                        this.rankState /= 10;
                        this.rankBtn2[this.num].SetToggleState(this.thisRankState.ToString());
                        if(this.thisRankState == 5) {
                            this.rankBtn2[this.num].Text = " ";
                            if(!this.isMaxFound) {
                                this.isMaxFound = true;
                                this.maxRankAva = this.num;
                            }
                        } else {
                            this.rankBtn2[this.num].Text = (this.num + 1).ToString();
                        }
                        this.num = this.num + 1;
                    }
                    // Below the required level the stats are blanked and suoButton replaces
                    // startButton. The rank buttons above are still drawn from the stored digits.
                    if(MenuControl.currentMaxLevel >= 2) {
                        this.finalWave.Text = "Final Wave:" + MenuControl.finalWave2;
                        this.highestScore.Text = "Highest Score:" + MenuControl.highestScore2;
                        this.startButton.SetActiveRecursively(true);
                        this.suoButton.SetActiveRecursively(false);
                    } else {
                        this.finalWave.Text = " ";
                        this.highestScore.Text = " ";
                        this.startButton.SetActiveRecursively(false);
                        this.suoButton.SetActiveRecursively(true);
                    }
                } else {
                    if(mapID == 3) {
                        this.rankState = MenuControl.rankLevel3;
                        bluePublicSpeed = 1.6f;
                        this.MoveMapLable();
                        this.isMaxFound = false;
                        this.num = 0;
                        while(this.num < 9) {
                            this.thisRankState = this.rankState % 10;
                            this.rankState /= 10;
                            this.rankBtn3[this.num].SetToggleState(this.thisRankState.ToString());
                            if(this.thisRankState == 5) {
                                this.rankBtn3[this.num].Text = " ";
                                if(!this.isMaxFound) {
                                    this.isMaxFound = true;
                                    this.maxRankAva = this.num;
                                }
                            } else {
                                this.rankBtn3[this.num].Text = (this.num + 1).ToString();
                            }
                            this.num = this.num + 1;
                        }
                        if(MenuControl.currentMaxLevel >= 3) {
                            this.finalWave.Text = "Final Wave:" + MenuControl.finalWave3;
                            this.highestScore.Text = "Highest Score:" + MenuControl.highestScore3;
                            this.startButton.SetActiveRecursively(true);
                            this.suoButton.SetActiveRecursively(false);
                        } else {
                            this.finalWave.Text = " ";
                            this.highestScore.Text = " ";
                            this.startButton.SetActiveRecursively(false);
                            this.suoButton.SetActiveRecursively(true);
                        }
                    }
                }
            }
        }
        // Any state other than the two names is unreachable here, because isAutoAim is a bool.
        if(isAutoAim) {
            this.autoAim.SetToggleState("on");
        } else {
            this.autoAim.SetToggleState("off");
        }
    }
    
    /// <summary>
    /// Selects map 0. In adventure mode its rank panel is shown, the background toggle is set
    /// unless isDirectBG is set, and the labels and ranks are redrawn. TapMap1 to TapMap3 follow
    /// the same steps for their own map.
    /// </summary>
    public virtual void TapMapNew() {
        mapID = 0;
        if(MenuControl.isAdventure) {
            this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 0, this.ranksTrNew.position.z);
            this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 30, this.ranksTr3.position.z);
            this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 30, this.ranksTr2.position.z);
            this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 30, this.ranksTr1.position.z);
        }
        if(!this.isDirectBG) {
            this.backGP.SetToggleState("map0");
        }
        this.isDirectBG = false;
        // FreshState calls MoveMapLable again itself, so the labels end up in the same place
        // either way.
        this.MoveMapLable();
        this.FreshState();
    }
    
    /// <summary>
    /// Same steps as TapMapNew, for map 1.
    /// </summary>
    public virtual void TapMap1() {
        mapID = 1;
        if(MenuControl.isAdventure) {
            this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 0, this.ranksTr1.position.z);
            this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 30, this.ranksTr3.position.z);
            this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 30, this.ranksTr2.position.z);
            this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 30, this.ranksTrNew.position.z);
        }
        if(!this.isDirectBG) {
            this.backGP.SetToggleState("map1");
        }
        this.isDirectBG = false;
        this.MoveMapLable();
        this.FreshState();
    }
    
    /// <summary>
    /// Same steps as TapMapNew, for map 2.
    /// </summary>
    public virtual void TapMap2() {
        mapID = 2;
        if(MenuControl.isAdventure) {
            this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 0, this.ranksTr2.position.z);
            this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 30, this.ranksTr3.position.z);
            this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 30, this.ranksTr1.position.z);
            this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 30, this.ranksTrNew.position.z);
        }
        if(!this.isDirectBG) {
            this.backGP.SetToggleState("map2");
        }
        this.isDirectBG = false;
        this.MoveMapLable();
        this.FreshState();
    }
    
    /// <summary>
    /// Same steps as TapMapNew, for map 3.
    /// </summary>
    public virtual void TapMap3() {
        mapID = 3;
        if(MenuControl.isAdventure) {
            this.ranksTr3.position = new Vector3(this.ranksTr3.position.x, 0, this.ranksTr3.position.z);
            this.ranksTr1.position = new Vector3(this.ranksTr1.position.x, 30, this.ranksTr1.position.z);
            this.ranksTr2.position = new Vector3(this.ranksTr2.position.x, 30, this.ranksTr2.position.z);
            this.ranksTrNew.position = new Vector3(this.ranksTrNew.position.x, 30, this.ranksTrNew.position.z);
        }
        if(!this.isDirectBG) {
            this.backGP.SetToggleState("map3");
        }
        this.isDirectBG = false;
        this.MoveMapLable();
        this.FreshState();
    }
    
    /// <summary>
    /// Starts rank 1 of the current map, or only redraws the ranks when maxRankAva is below 1. The
    /// redraw means a rank that is not allowed just refreshes the buttons instead of loading
    /// anything.
    /// </summary>
    public virtual void TapRank1() {
        if(1 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 1;
            // Moves backGP to z 2 and shows the back text before the scene switch. BackMenu and
            // StartSurvival do the same.
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            // The scene name is built from the static mapID. For example, mapID 2 loads "level2",
            // which reads the currentRank set just above.
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 2 when maxRankAva is at least 2, otherwise redraws the ranks.
    /// </summary>
    public virtual void TapRank2() {
        if(2 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 2;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 3 when maxRankAva is at least 3, otherwise redraws the ranks.
    /// </summary>
    public virtual void TapRank3() {
        if(3 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 3;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 4 when maxRankAva is at least 4, otherwise redraws the ranks.
    /// </summary>
    public virtual void TapRank4() {
        if(4 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 4;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 5 when maxRankAva is at least 5, otherwise redraws the ranks.
    /// </summary>
    public virtual void TapRank5() {
        if(5 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 5;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 6 when maxRankAva is at least 6, otherwise redraws the ranks.
    /// </summary>
    public virtual void TapRank6() {
        if(6 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 6;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 7 when maxRankAva is at least 7, otherwise redraws the ranks.
    /// </summary>
    public virtual void TapRank7() {
        if(7 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 7;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 8 when maxRankAva is at least 8, otherwise redraws the ranks.
    /// </summary>
    public virtual void TapRank8() {
        if(8 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 8;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Starts rank 9 only when no digit 5 was found, because maxRankAva is 9 only in that case.
    /// </summary>
    public virtual void TapRank9() {
        if(9 > this.maxRankAva) {
            this.FreshState();
        } else {
            currentRank = 9;
            this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
            this.backTextRen.enabled = true;
            Application.LoadLevel("level" + mapID);
        }
    }
    
    /// <summary>
    /// Places exactly one label at lableMoveX, the one for mapID, and the other three at
    /// lableOriginX. With the defaults, the selected label sits at x 12 and the others at x 14. Any
    /// mapID outside 0 to 3 leaves every label where it is.
    /// </summary>
    public virtual void MoveMapLable() {
        if(mapID == 1) {
            this.mapLableNew.position = new Vector3(this.lableOriginX, this.mapLableNew.position.y, this.mapLableNew.position.z);
            this.mapLable1.position = new Vector3(this.lableMoveX, this.mapLable1.position.y, this.mapLable1.position.z);
            this.mapLable2.position = new Vector3(this.lableOriginX, this.mapLable2.position.y, this.mapLable2.position.z);
            this.mapLable3.position = new Vector3(this.lableOriginX, this.mapLable3.position.y, this.mapLable3.position.z);
        } else {
            if(mapID == 2) {
                this.mapLableNew.position = new Vector3(this.lableOriginX, this.mapLableNew.position.y, this.mapLableNew.position.z);
                this.mapLable1.position = new Vector3(this.lableOriginX, this.mapLable1.position.y, this.mapLable1.position.z);
                this.mapLable2.position = new Vector3(this.lableMoveX, this.mapLable2.position.y, this.mapLable2.position.z);
                this.mapLable3.position = new Vector3(this.lableOriginX, this.mapLable3.position.y, this.mapLable3.position.z);
            } else {
                if(mapID == 3) {
                    this.mapLableNew.position = new Vector3(this.lableOriginX, this.mapLableNew.position.y, this.mapLableNew.position.z);
                    this.mapLable1.position = new Vector3(this.lableOriginX, this.mapLable1.position.y, this.mapLable1.position.z);
                    this.mapLable2.position = new Vector3(this.lableOriginX, this.mapLable2.position.y, this.mapLable2.position.z);
                    this.mapLable3.position = new Vector3(this.lableMoveX, this.mapLable3.position.y, this.mapLable3.position.z);
                } else {
                    if(mapID == 0) {
                        this.mapLableNew.position = new Vector3(this.lableMoveX, this.mapLableNew.position.y, this.mapLableNew.position.z);
                        this.mapLable1.position = new Vector3(this.lableOriginX, this.mapLable1.position.y, this.mapLable1.position.z);
                        this.mapLable2.position = new Vector3(this.lableOriginX, this.mapLable2.position.y, this.mapLable2.position.z);
                        this.mapLable3.position = new Vector3(this.lableOriginX, this.mapLable3.position.y, this.mapLable3.position.z);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Clears MenuControl.isShop before loading the menu scene, so that the next visit to this
    /// screen does not open straight into the shop.
    /// </summary>
    public virtual void BackMenu() {
        this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
        this.backTextRen.enabled = true;
        MenuControl.isShop = false;
        Application.LoadLevel("menu");
    }
    
    /// <summary>
    /// Loads the current map's level without setting currentRank, so the level gets whatever rank
    /// was stored last.
    /// </summary>
    public virtual void StartSurvival() {
        this.backTr.position = new Vector3(this.backTr.position.x, this.backTr.position.y, 2);
        this.backTextRen.enabled = true;
        Application.LoadLevel("level" + mapID);
    }
    
    /// <summary>
    /// Delegate for backGP. When the toggle moves to a state named map11, map22, map33 or map00, it
    /// is set back to map1, map2, map3 or map0. Every other state is left alone.
    /// </summary>
    public virtual void MapChoice(IUIObject obj) {
        var btn = (UIStateToggleBtn)obj;
        var stateName = btn.StateName;
        if(stateName == "map11") {
            this.backGP.SetToggleState("map1");
        } else {
            if(stateName == "map22") {
                this.backGP.SetToggleState("map2");
            } else {
                if(stateName == "map33") {
                    this.backGP.SetToggleState("map3");
                } else {
                    if(stateName == "map00") {
                        this.backGP.SetToggleState("map0");
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Delegate for the autoAim toggle. Only the states "on" and "off" change isAutoAim.
    /// </summary>
    public virtual void AutoFreeSwitch(IUIObject obj) {
        var btn = (UIStateToggleBtn)obj;
        var stateName = btn.StateName;
        if(stateName == "on") {
            MapSelect.isAutoAim = true;
        } else {
            if(stateName == "off") {
                MapSelect.isAutoAim = false;
            }
        }
    }
    
    /// <summary>
    /// Shows the purchase dialog by moving it to x 0. NoBUY, NoBUYMoney and a successful YesBUY
    /// hide it again at x 100.
    /// </summary>
    public virtual void ShowDialog() {
        this.dialogTr.position = new Vector3(0, this.dialogTr.position.y, this.dialogTr.position.z);
    }
    
    /// <summary>
    /// Price of the next extra life, taken from the current MaxLifeNum. For example, MaxLifeNum 3
    /// costs 2000 and 7 costs 30000, and 8 returns 16777216. Any value outside 3 to 8 falls back to
    /// 300.
    /// </summary>
    public virtual int BloodPrice() {
        var returnPri= 300;
        var val= MenuControl.MaxLifeNum;
        if(val == 3) {
            returnPri = 2000;
        } else {
            if(val == 4) {
                returnPri = 6000;
            } else {
                if(val == 5) {
                    returnPri = 10000;
                } else {
                    if(val == 6) {
                        returnPri = 15000;
                    } else {
                        if(val == 7) {
                            returnPri = 30000;
                        } else {
                            if(val == 8) {
                                returnPri = 16777216;
                            }
                        }
                    }
                }
            }
        }
        return returnPri;
    }
    
    /// <summary>
    /// Shows the same prices as BloodPrice for MaxLifeNum 3 to 7, and blank text at 8. Other values
    /// leave the label as it was.
    /// </summary>
    public virtual void ChangeBloodPrice() {
        var val= MenuControl.MaxLifeNum;
        if(val == 3) {
            this.bloodPrice.Text = "2000";
        } else {
            if(val == 4) {
                this.bloodPrice.Text = "6000";
            } else {
                if(val == 5) {
                    this.bloodPrice.Text = "10000";
                } else {
                    if(val == 6) {
                        this.bloodPrice.Text = "15000";
                    } else {
                        if(val == 7) {
                            this.bloodPrice.Text = "30000";
                        } else {
                            if(val == 8) {
                                this.bloodPrice.Text = " ";
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Buys the selected list item. Items 0 and 1 add a life or set the suit. Items 2 to 16 come in
    /// groups of three per bullet type, adding 3, 6 or 100000 to one counter. Each successful buy
    /// deducts the price, hides the dialog and persists the new count. The total gold is always
    /// persisted afterwards, and the widgets and selected bullet are refreshed.
    /// </summary>
    public virtual void YesBUY() {
        // Data holds the tag set in Start. object.Equals compares it as a boxed int, so each id 0
        // to 16 matches exactly one branch.
        var id= this.list.SelectedItem.Data;
        // The life item costs what BloodPrice returns for the current MaxLifeNum. For example, at
        // MaxLifeNum 4 it takes 6000 gold and raises the count to 5.
        if(object.Equals(id, 0)) {
            this.itemPrice = this.BloodPrice();
            this.itemTimes = 1;
            // A price equal to the gold held is allowed. For example, 6000 gold buys a 6000 item
            // and leaves 0.
            if(this.itemPrice <= MenuControl.playerTotalGold) {
                MenuControl.MaxLifeNum = MenuControl.MaxLifeNum + this.itemTimes;
                MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                this.tempToRe = this.Recode.Encrypt(MenuControl.MaxLifeNum.ToString());
                PlayerPrefs.SetString("sms", this.tempToRe);
            } else {
                this.ShowNoMoney();
            }
        } else {
            // The suit costs 90000 and sets suitFlag to 1. itemTimes is assigned but not used in
            // this branch.
            if(object.Equals(id, 1)) {
                this.itemPrice = 90000;
                this.itemTimes = 100000;
                if(this.itemPrice <= MenuControl.playerTotalGold) {
                    MenuControl.suitFlag = 1;
                    MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                    this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                    this.tempToRe = this.Recode.Encrypt(MenuControl.suitFlag.ToString());
                    PlayerPrefs.SetString("sdtz", this.tempToRe);
                } else {
                    this.ShowNoMoney();
                }
            } else {
                // Items 2, 3 and 4 add 3, 6 or 100000 to currentBRNum for 1000, 1800 or 60000
                // gold, and mark bullet type 1.
                if(object.Equals(id, 2)) {
                    this.itemPrice = 1000;
                    this.itemTimes = 3;
                    if(this.itemPrice <= MenuControl.playerTotalGold) {
                        MenuControl.currentBRNum = MenuControl.currentBRNum + this.itemTimes;
                        MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                        this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                        this.newBulletID = 1;
                        this.tempToRe = this.Recode.Encrypt(MenuControl.currentBRNum.ToString());
                        PlayerPrefs.SetString("hlzd", this.tempToRe);
                    } else {
                        this.ShowNoMoney();
                    }
                } else {
                    if(object.Equals(id, 3)) {
                        this.itemPrice = 1800;
                        this.itemTimes = 6;
                        if(this.itemPrice <= MenuControl.playerTotalGold) {
                            MenuControl.currentBRNum = MenuControl.currentBRNum + this.itemTimes;
                            MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                            this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                            this.newBulletID = 1;
                            this.tempToRe = this.Recode.Encrypt(MenuControl.currentBRNum.ToString());
                            PlayerPrefs.SetString("hlzd", this.tempToRe);
                        } else {
                            this.ShowNoMoney();
                        }
                    } else {
                        // 100000 pushes the counter past 10000, so freshData shows "oo" instead of
                        // a number.
                        if(object.Equals(id, 4)) {
                            this.itemPrice = 60000;
                            this.itemTimes = 100000;
                            if(this.itemPrice <= MenuControl.playerTotalGold) {
                                MenuControl.currentBRNum = MenuControl.currentBRNum + this.itemTimes;
                                MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                this.newBulletID = 1;
                                this.tempToRe = this.Recode.Encrypt(MenuControl.currentBRNum.ToString());
                                PlayerPrefs.SetString("hlzd", this.tempToRe);
                            } else {
                                this.ShowNoMoney();
                            }
                        } else {
                            // Items 5 to 7 add to currentFireNum for 1500, 2500 or 80000 gold, and
                            // mark bullet type 2.
                            if(object.Equals(id, 5)) {
                                this.itemPrice = 1500;
                                this.itemTimes = 3;
                                if(this.itemPrice <= MenuControl.playerTotalGold) {
                                    MenuControl.currentFireNum = MenuControl.currentFireNum + this.itemTimes;
                                    MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                    this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                    this.newBulletID = 2;
                                    this.tempToRe = this.Recode.Encrypt(MenuControl.currentFireNum.ToString());
                                    PlayerPrefs.SetString("hyzd", this.tempToRe);
                                } else {
                                    this.ShowNoMoney();
                                }
                            } else {
                                if(object.Equals(id, 6)) {
                                    this.itemPrice = 2500;
                                    this.itemTimes = 6;
                                    if(this.itemPrice <= MenuControl.playerTotalGold) {
                                        MenuControl.currentFireNum = MenuControl.currentFireNum + this.itemTimes;
                                        MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                        this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                        this.newBulletID = 2;
                                        this.tempToRe = this.Recode.Encrypt(MenuControl.currentFireNum.ToString());
                                        PlayerPrefs.SetString("hyzd", this.tempToRe);
                                    } else {
                                        this.ShowNoMoney();
                                    }
                                } else {
                                    if(object.Equals(id, 7)) {
                                        this.itemPrice = 80000;
                                        this.itemTimes = 100000;
                                        if(this.itemPrice <= MenuControl.playerTotalGold) {
                                            MenuControl.currentFireNum = MenuControl.currentFireNum + this.itemTimes;
                                            MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                            this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                            this.newBulletID = 2;
                                            this.tempToRe = this.Recode.Encrypt(MenuControl.currentFireNum.ToString());
                                            PlayerPrefs.SetString("hyzd", this.tempToRe);
                                        } else {
                                            this.ShowNoMoney();
                                        }
                                    } else {
                                        // Items 8 to 10 add to currentWaveNum for 1600, 3000 or
                                        // 70000 gold, and mark bullet type 3.
                                        if(object.Equals(id, 8)) {
                                            this.itemPrice = 1600;
                                            this.itemTimes = 3;
                                            if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                MenuControl.currentWaveNum = MenuControl.currentWaveNum + this.itemTimes;
                                                MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                this.newBulletID = 3;
                                                this.tempToRe = this.Recode.Encrypt(MenuControl.currentWaveNum.ToString());
                                                PlayerPrefs.SetString("bgzd", this.tempToRe);
                                            } else {
                                                this.ShowNoMoney();
                                            }
                                        } else {
                                            if(object.Equals(id, 9)) {
                                                this.itemPrice = 3000;
                                                this.itemTimes = 6;
                                                if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                    MenuControl.currentWaveNum = MenuControl.currentWaveNum + this.itemTimes;
                                                    MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                    this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                    this.newBulletID = 3;
                                                    this.tempToRe = this.Recode.Encrypt(MenuControl.currentWaveNum.ToString());
                                                    PlayerPrefs.SetString("bgzd", this.tempToRe);
                                                } else {
                                                    this.ShowNoMoney();
                                                }
                                            } else {
                                                if(object.Equals(id, 10)) {
                                                    this.itemPrice = 70000;
                                                    this.itemTimes = 100000;
                                                    if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                        MenuControl.currentWaveNum = MenuControl.currentWaveNum + this.itemTimes;
                                                        MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                        this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                        this.newBulletID = 3;
                                                        this.tempToRe = this.Recode.Encrypt(MenuControl.currentWaveNum.ToString());
                                                        PlayerPrefs.SetString("bgzd", this.tempToRe);
                                                    } else {
                                                        this.ShowNoMoney();
                                                    }
                                                } else {
                                                    // Items 11 to 13 add to currentGreenNum for 2000,
                                                    // 3500 or 80000 gold, and mark bullet type 4.
                                                    if(object.Equals(id, 11)) {
                                                        this.itemPrice = 2000;
                                                        this.itemTimes = 3;
                                                        if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                            MenuControl.currentGreenNum = MenuControl.currentGreenNum + this.itemTimes;
                                                            MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                            this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                            this.newBulletID = 4;
                                                            this.tempToRe = this.Recode.Encrypt(MenuControl.currentGreenNum.ToString());
                                                            PlayerPrefs.SetString("lszd", this.tempToRe);
                                                        } else {
                                                            this.ShowNoMoney();
                                                        }
                                                    } else {
                                                        if(object.Equals(id, 12)) {
                                                            this.itemPrice = 3500;
                                                            this.itemTimes = 6;
                                                            if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                                MenuControl.currentGreenNum = MenuControl.currentGreenNum + this.itemTimes;
                                                                MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                                this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                                this.newBulletID = 4;
                                                                this.tempToRe = this.Recode.Encrypt(MenuControl.currentGreenNum.ToString());
                                                                PlayerPrefs.SetString("lszd", this.tempToRe);
                                                            } else {
                                                                this.ShowNoMoney();
                                                            }
                                                        } else {
                                                            if(object.Equals(id, 13)) {
                                                                this.itemPrice = 80000;
                                                                this.itemTimes = 100000;
                                                                if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                                    MenuControl.currentGreenNum = MenuControl.currentGreenNum + this.itemTimes;
                                                                    MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                                    this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                                    this.newBulletID = 4;
                                                                    this.tempToRe = this.Recode.Encrypt(MenuControl.currentGreenNum.ToString());
                                                                    PlayerPrefs.SetString("lszd", this.tempToRe);
                                                                } else {
                                                                    this.ShowNoMoney();
                                                                }
                                                            } else {
                                                                // Items 14 to 16 add to currentSandanNum for 2000,
                                                                // 3500 or 80000 gold, and mark bullet type 5.
                                                                if(object.Equals(id, 14)) {
                                                                    this.itemPrice = 2000;
                                                                    this.itemTimes = 3;
                                                                    if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                                        MenuControl.currentSandanNum = MenuControl.currentSandanNum + this.itemTimes;
                                                                        MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                                        this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                                        this.newBulletID = 5;
                                                                        this.tempToRe = this.Recode.Encrypt(MenuControl.currentSandanNum.ToString());
                                                                        PlayerPrefs.SetString("sdzd", this.tempToRe);
                                                                    } else {
                                                                        this.ShowNoMoney();
                                                                    }
                                                                } else {
                                                                    if(object.Equals(id, 15)) {
                                                                        this.itemPrice = 3500;
                                                                        this.itemTimes = 6;
                                                                        if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                                            MenuControl.currentSandanNum = MenuControl.currentSandanNum + this.itemTimes;
                                                                            MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                                            this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                                            this.newBulletID = 5;
                                                                            this.tempToRe = this.Recode.Encrypt(MenuControl.currentSandanNum.ToString());
                                                                            PlayerPrefs.SetString("sdzd", this.tempToRe);
                                                                        } else {
                                                                            this.ShowNoMoney();
                                                                        }
                                                                    } else {
                                                                        if(object.Equals(id, 16)) {
                                                                            this.itemPrice = 80000;
                                                                            this.itemTimes = 100000;
                                                                            if(this.itemPrice <= MenuControl.playerTotalGold) {
                                                                                MenuControl.currentSandanNum = MenuControl.currentSandanNum + this.itemTimes;
                                                                                MenuControl.playerTotalGold = MenuControl.playerTotalGold - this.itemPrice;
                                                                                this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
                                                                                this.newBulletID = 5;
                                                                                this.tempToRe = this.Recode.Encrypt(MenuControl.currentSandanNum.ToString());
                                                                                PlayerPrefs.SetString("sdzd", this.tempToRe);
                                                                            } else {
                                                                                this.ShowNoMoney();
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Runs after every branch, including failed ones, so the stored gold always matches
        // MenuControl.playerTotalGold after a buy attempt.
        this.tempToRe = this.Recode.Encrypt(MenuControl.playerTotalGold.ToString());
        PlayerPrefs.SetString("zjb", this.tempToRe);
        this.freshData();
        this.shopShow.FreshShopItem();
        // Equips the bullet type just bought. For example, buying item 8 sets currentBBID to 3,
        // and the switch below then selects WaveRadio.
        if(this.newBulletID > 0) {
            MenuControl.currentBBID = this.newBulletID;
        }
        var bulletId=MenuControl.currentBBID;
        if(bulletId == 0) {
            this.YellowRadio.Value = true;
        } else {
            if(bulletId == 1) {
                this.BRRadio.Value = true;
            } else {
                if(bulletId == 2) {
                    this.FireRadio.Value = true;
                } else {
                    if(bulletId == 3) {
                        this.WaveRadio.Value = true;
                    } else {
                        if(bulletId == 4) {
                            this.GreenRadio.Value = true;
                        } else {
                            if(bulletId == 5) {
                                this.SandanRadio.Value = true;
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Closes the purchase dialog without buying.
    /// </summary>
    public virtual void NoBUY() {
        this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
    }
    
    /// <summary>
    /// Shows the no-money dialog by shifting it 2 units down in z. NoBUYMoney shifts it back up by
    /// 2, so the dialog returns to its original depth only when the calls pair up.
    /// </summary>
    public virtual void ShowNoMoney() {
        this.dialogNoMoneyTr.position = new Vector3(this.dialogNoMoneyTr.position.x, this.dialogNoMoneyTr.position.y, this.dialogNoMoneyTr.position.z - 2);
    }
    
    /// <summary>
    /// Handles a payment result string. Only a message beginning with "1" credits 1000 gold, plays
    /// this object's AudioSource, persists the gold and redraws. Any other message changes nothing.
    /// </summary>
    public virtual void paymentCallback(String message) {
        if(message.StartsWith("1")) {
            MenuControl.playerTotalGold = MenuControl.playerTotalGold + 1000;
            this.audio.Play();
            this.tempToRe = this.Recode.Encrypt(MenuControl.playerTotalGold.ToString());
            PlayerPrefs.SetString("zjb", this.tempToRe);
            this.freshData();
        }
    }

    /// <summary>
    /// Undoes ShowNoMoney's z shift and also hides the purchase dialog.
    /// </summary>
    public virtual void NoBUYMoney() {
        this.dialogNoMoneyTr.position = new Vector3(this.dialogNoMoneyTr.position.x, this.dialogNoMoneyTr.position.y, this.dialogNoMoneyTr.position.z + 2);
        this.dialogTr.position = new Vector3(100, this.dialogTr.position.y, this.dialogTr.position.z);
    }
    
    /// <summary>
    /// Formats gold as a dollar string with one thousands comma. For example, 12345 becomes
    /// "$12,345" from 12345/1000 = 12, then the digits 3, 4 and 5. A value of 999 gives "$999".
    /// </summary>
    public virtual String switchGold(int goldNum) {
        var tempStr= "$";
        if(goldNum >= 1000) {
            // The last three digits are built one at a time so that leading zeros are kept. For
            // example, 5007 gives "$5,007". Values of a million or more get no second comma.
            tempStr = "$" + goldNum / 1000 + "," + goldNum / 100 % 10 + goldNum / 10 % 10 + goldNum % 10;
        } else {
            tempStr = "$" + goldNum;
        }
        return tempStr;
    }
    
    /// <summary>
    /// Redraws the shop widgets from MenuControl: the gold text, the heart icons, the life price,
    /// the suit icon, and each bullet counter with its icon.
    /// </summary>
    public virtual void freshData() {
        var i = 0;
        this.totalGoldTx.Text = this.switchGold(MenuControl.playerTotalGold);
        // All five hearts are hidden first, so a lower MaxLifeNum leaves no stale icons.
        for(; i < 5; i += 1) {
            this.heartIcon[i].SetActiveRecursively(false);
        }
        i = 0;
        // One heart per life above 3, capped at the five icons. For example, MaxLifeNum 5 shows 2
        // hearts and MaxLifeNum 10 shows 5.
        while(i < MenuControl.MaxLifeNum - 3) {
            if(i < 5) {
                this.heartIcon[i].SetActiveRecursively(true);
            }
            i = i + 1;
        }
        this.ChangeBloodPrice();
        // Any non-zero suitFlag, whether 1 or -1, shows the suit icon.
        if(MenuControl.suitFlag == 0) {
            this.suitIcon.SetActiveRecursively(false);
        } else {
            this.suitIcon.SetActiveRecursively(true);
        }
        // A counter of 0 or less hides its icon. A counter from 1 to 9999 shows "x" and the count.
        // A counter of 10000 or more shows "oo". The same rule repeats for Fire, Wave, Green and
        // Sandan.
        if(MenuControl.currentBRNum <= 0) {
            this.BRNumIcon.SetActiveRecursively(false);
        } else {
            if(MenuControl.currentBRNum < 10000 && MenuControl.currentBRNum > 0) {
                this.BRNumIcon.SetActiveRecursively(true);
                this.BRNumTx.Text = "x" + MenuControl.currentBRNum;
            } else {
                this.BRNumIcon.SetActiveRecursively(true);
                this.BRNumTx.Text = "oo";
            }
        }
        if(MenuControl.currentFireNum <= 0) {
            this.FireNumIcon.SetActiveRecursively(false);
        } else {
            if(MenuControl.currentFireNum < 10000 && MenuControl.currentFireNum > 0) {
                this.FireNumIcon.SetActiveRecursively(true);
                this.FireNumTx.Text = "x" + MenuControl.currentFireNum;
            } else {
                this.FireNumIcon.SetActiveRecursively(true);
                this.FireNumTx.Text = "oo";
            }
        }
        if(MenuControl.currentWaveNum <= 0) {
            this.WaveNumIcon.SetActiveRecursively(false);
        } else {
            if(MenuControl.currentWaveNum < 10000 && MenuControl.currentWaveNum > 0) {
                this.WaveNumIcon.SetActiveRecursively(true);
                this.WaveNumTx.Text = "x" + MenuControl.currentWaveNum;
            } else {
                this.WaveNumIcon.SetActiveRecursively(true);
                this.WaveNumTx.Text = "oo";
            }
        }
        if(MenuControl.currentGreenNum <= 0) {
            this.GreenNumIcon.SetActiveRecursively(false);
        } else {
            if(MenuControl.currentGreenNum < 10000 && MenuControl.currentGreenNum > 0) {
                this.GreenNumIcon.SetActiveRecursively(true);
                this.GreenNumTx.Text = "x" + MenuControl.currentGreenNum;
            } else {
                this.GreenNumIcon.SetActiveRecursively(true);
                this.GreenNumTx.Text = "oo";
            }
        }
        if(MenuControl.currentSandanNum <= 0) {
            this.SandanNumIcon.SetActiveRecursively(false);
        } else {
            if(MenuControl.currentSandanNum < 10000 && MenuControl.currentSandanNum > 0) {
                this.SandanNumIcon.SetActiveRecursively(true);
                this.SandanNumTx.Text = "x" + MenuControl.currentSandanNum;
            } else {
                this.SandanNumIcon.SetActiveRecursively(true);
                this.SandanNumTx.Text = "oo";
            }
        }
    }
    
    public virtual void freshItemState() {
    }
    
    /// <summary>
    /// Leaves the shop. It persists the selected bullet id and the suit flag, shows the ad, clears
    /// MenuControl.isShop and slides the shop to x 100. Clearing isShop switches Update's back key
    /// to BackMenu.
    /// </summary>
    public virtual void ShopOut() {
        this.tempToRe = this.Recode.Encrypt(MenuControl.currentBBID.ToString());
        PlayerPrefs.SetString("jbzd", this.tempToRe);
        this.tempToRe = this.Recode.Encrypt(MenuControl.suitFlag.ToString());
        PlayerPrefs.SetString("sdtz", this.tempToRe);
        adControl.showAd(0);
        MenuControl.isShop = false;
        this.shopTr.position = new Vector3(100, this.shopTr.position.y, this.shopTr.position.z);
    }
    
    /// <summary>
    /// Delegate for the six bullet radios. It converts the data tag set in Start into
    /// MenuControl.currentBBID, which is persisted later by ShopOut.
    /// </summary>
    public virtual void RadioButtonSelected(IUIObject obj) {
        var btn = (UIRadioBtn)obj;
        MenuControl.currentBBID = Convert.ToInt32(btn.data);
    }
    
    /// <summary>
    /// Pays 1000 gold once per screen instance after opening the store page, hides the rate dialog,
    /// and persists both the counter and the gold.
    /// </summary>
    public virtual void YesRateGame() {
        if(this.isGoldAdd) {
            this.isGoldAdd = false;
            this.dialogRateGameTr.position = new Vector3(100, this.dialogRateGameTr.position.y, this.dialogRateGameTr.position.z);
            Application.OpenURL("market://details?id=com.example.weaponchicken");
            // Adding 1234 moves the counter away from 5. For example, 5 becomes 1239, so Start
            // neither shows the dialog nor increments the counter again.
            MenuControl.ShowRateGameNum = MenuControl.ShowRateGameNum + 1234;
            this.tempToRe = this.Recode.Encrypt(MenuControl.ShowRateGameNum.ToString());
            PlayerPrefs.SetString("pfz", this.tempToRe);
            MenuControl.playerTotalGold = MenuControl.playerTotalGold + 1000;
            this.tempToRe = this.Recode.Encrypt(MenuControl.playerTotalGold.ToString());
            PlayerPrefs.SetString("zjb", this.tempToRe);
            this.freshData();
        }
    }
    
    /// <summary>
    /// Hides the rate dialog without changing the counter, so it shows again on the next shop entry
    /// while the counter is still 5.
    /// </summary>
    public virtual void LaterRate() {
        this.dialogRateGameTr.position = new Vector3(100, this.dialogRateGameTr.position.y, this.dialogRateGameTr.position.z);
    }
    
    /// <summary>
    /// Shows the rate dialog by moving it to x 0.
    /// </summary>
    public virtual void ShowRateDialog() {
        this.dialogRateGameTr.position = new Vector3(0, this.dialogRateGameTr.position.y, this.dialogRateGameTr.position.z);
    }
    
    /// <summary>
    /// Delegate for the suit toggle. State 0 sets suitFlag to 1 and state 1 sets it to -1, which
    /// Start maps back the same way. The flag is persisted only by ShopOut.
    /// </summary>
    public virtual void SuitOn(IUIObject obj) {
        var btn = (UIStateToggleBtn)obj;
        var state = btn.StateNum;
        if(state == 0) {
            MenuControl.suitFlag = 1;
        } else {
            if(state == 1) {
                MenuControl.suitFlag = -1;
            }
        }
    }

}
