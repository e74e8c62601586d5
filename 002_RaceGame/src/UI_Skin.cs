/*
 * Car selection screen. Widgets are bound from the prefab when it loads, and each button forwards
 * its click to an Action field that the owner assigns. _OnRefresh renders the car at
 * referData.selectIndex: its name, which of the use, unlock, achievement or in-use buttons is
 * visible, four stat bars compared against the car currently in use, and its skill. It then
 * redraws every list row through _OnRender_car_list. Clicking a row only broadcasts
 * "CLICK_SHOP_ITEM" with the row index; selectIndex is changed from outside. referData must
 * therefore be set before a refresh or a row render.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlnoLor;
using AlnoLor.UI;
using Cysharp.Threading.Tasks;
using System.Threading.Tasks;

namespace RaceGame
{
    /// <summary>
    /// Input shared by the refresh and the row renderer: which car the screen is showing.
    /// </summary>
    public class UI_SkinData
    {
        /// <summary>
        /// Position in carManager's car order. It is compared directly with gameData.useCarIndex
        /// and with list row indices.
        /// </summary>
        public int selectIndex;
    }

    public class UI_Skin : BaseUGUI
    {
        
        /// <summary>
        /// Event ids for opening, refreshing and closing this screen.
        /// </summary>
        public const string OPEN_ID = "OPEN_UI_Skin"; // 打开界面
        public const string REFRESH_ID = "REFRESH_UI_Skin"; // 刷新界面
        public const string CLOSE_ID = "CLOSE_UI_Skin"; // 关闭界面

        
        /// <summary>
        /// Assigned by whoever opens the screen. _OnRefresh, RefreshDisplayCar and every row render
        /// read selectIndex from it.
        /// </summary>
        public UI_SkinData referData;
        
        public Image img_load_mask;
        public Text text_name;
        public ItemSpeed item_speed;
        public ItemWeight item_weight;
        public ItemControl item_control;
        public ItemEnergy item_energy;
        public Text text_intro;
        public Image img_skill;
        public LTSimpleList car_list;
        public Button btn_back;
        public Button btn_unlock;
        public Text text_unlock_value;
        public Image img_coin;
        public Image img_diamond;
        public Button btn_use;
        public Button btn_archieve;
        public Button btn_using;

        /// <summary>
        /// Click callbacks. Each listener checks for null at click time, so an unassigned callback
        /// simply ignores the click, and callbacks assigned after loading still take effect.
        /// </summary>
        public Action onClick_btn_back;
        public Action onClick_btn_unlock;
        public Action onClick_btn_use;
        public Action onClick_btn_archieve;
        public Action onClick_btn_using;
        

        /// <summary>
        /// Only fills the UI descriptor: name, prefab path, sort order 12 and system type. Widget
        /// fields stay unset until _OnLoaded runs.
        /// </summary>
        public UI_Skin()
        {
            _uiData.uiName = "UI_Skin";
            _uiData.pkgName = "Assets/_data/ui/ui_skin.prefab";
            _uiData.sortOrder = 12;
            _uiData.uiType = EUIType.System;
        }

        protected override void _OnLoaded()
        {
            base._OnLoaded();
            // All paths below are resolved from the loaded prefab root, so renaming a node in
            // ui_skin.prefab breaks the matching lookup.
            _uiSeeker = new UISeeker(_uiData.rootObj.transform);
            this.img_load_mask = _uiSeeker.SeekUI<Image>("*img_load_mask");
            this.text_name = _uiSeeker.SeekUI<Text>("img_name_bg/*text_name");
            // Each stat row is wrapped in a helper that looks up its own slider, fills and value
            // text beneath the given transform.
            this.item_speed = new ItemSpeed(_uiSeeker.SeekUI<Transform>("img_info_bg/*item_speed"));
            this.item_weight = new ItemWeight(_uiSeeker.SeekUI<Transform>("img_info_bg/*item_weight"));
            this.item_control = new ItemControl(_uiSeeker.SeekUI<Transform>("img_info_bg/*item_control"));
            this.item_energy = new ItemEnergy(_uiSeeker.SeekUI<Transform>("img_info_bg/*item_energy"));
            this.text_intro = _uiSeeker.SeekUI<Text>("ui_group/img_intro_bg/*text_intro");
            this.img_skill = _uiSeeker.SeekUI<Image>("ui_group/img_intro_bg/*text_intro/*img_skill");
            this.car_list = _uiSeeker.SeekUI<LTSimpleList>("ui_group/img_item_bg/*car_list");
            this.btn_back = _uiSeeker.SeekUI<Button>("ui_group/*btn_back");
            this.btn_unlock = _uiSeeker.SeekUI<Button>("ui_group/*btn_unlock");
            this.text_unlock_value = _uiSeeker.SeekUI<Text>("ui_group/*btn_unlock/*text_unlock_value");
            this.img_coin = _uiSeeker.SeekUI<Image>("ui_group/*btn_unlock/*img_coin");
            this.img_diamond = _uiSeeker.SeekUI<Image>("ui_group/*btn_unlock/*img_diamond");
            this.btn_use = _uiSeeker.SeekUI<Button>("ui_group/*btn_use");
            this.btn_archieve = _uiSeeker.SeekUI<Button>("ui_group/*btn_archieve");
            this.btn_using = _uiSeeker.SeekUI<Button>("ui_group/*btn_using");


            // Every row the list draws is filled in by _OnRender_car_list with the row's index.
            this.car_list.SetOnRender(this._OnRender_car_list);

            this.btn_back.onClick.AddListener(() =>
            {
                if (this.onClick_btn_back != null)
                {
                    this.onClick_btn_back();
                }
                
            });

            this.btn_unlock.onClick.AddListener(() =>
            {
                if (this.onClick_btn_unlock != null)
                {
                    this.onClick_btn_unlock();
                }
                
            });

            this.btn_use.onClick.AddListener(() =>
            {
                if (this.onClick_btn_use != null)
                {
                    this.onClick_btn_use();
                }
                
            });

            this.btn_archieve.onClick.AddListener(() =>
            {
                if (this.onClick_btn_archieve != null)
                {
                    this.onClick_btn_archieve();
                }
                
            });

            this.btn_using.onClick.AddListener(() =>
            {
                if (this.onClick_btn_using != null)
                {
                    this.onClick_btn_using();
                }
                
            });
            
            // The row count is read once at load time from totalCarCount.
            this.car_list.itemCount = GlobalUnit.carManager.totalCarCount;

        }


        /// <summary>
        /// Swaps the displayed car to the selected one. It looks the car up with the same index and
        /// second argument 1 used everywhere in this class, and completes when gameManager's switch
        /// does.
        /// </summary>
        public async Task RefreshDisplayCar()
        {
            CarConfig carConfig = GlobalUnit.carManager.GetCarByIndex(referData.selectIndex, 1);
            await GlobalUnit.gameManager.SwitchMainCar(carConfig);
        }

        protected override void _OnRefresh()
        {
            base._OnRefresh();
            // Config for the selected car. Every visible detail below comes from it.
            CarConfig config = GlobalUnit.carManager.GetCarByIndex(referData.selectIndex, 1);
            // The level part is the literal 1, so every car reads like "Name Lv.1".
            this.text_name.text = $"{config.name} Lv.{1}";

            // 展示解锁状态
            if (referData.selectIndex == GlobalUnit.gameData.useCarIndex)
            {
                // The selected car is the one in use: only the in-use button shows.
                btn_use.gameObject.SetActiveEx(false);
                btn_unlock.gameObject.SetActiveEx(false);
                this.btn_archieve.gameObject.SetActive(false);
                btn_using.gameObject.SetActive(true);
            }
            else
            {
                // Any other car: the in-use button is hidden and the choice depends on whether the
                // car is locked.
                btn_using.gameObject.SetActive(false);

                if (GlobalUnit.carManager.IsLocked(referData.selectIndex))
                {
                    // Locked: the use button hides and the price text is filled. For unlock_type 3
                    // the achievement button replaces the unlock button. Otherwise the unlock
                    // button shows a coin icon for type 1 or a diamond icon for type 2; any other
                    // type shows neither icon.
                    btn_use.gameObject.SetActiveEx(false);
                    this.text_unlock_value.text = config.unlock_value.ToString();
                    if (config.unlock_type == 3)
                    {
                        this.btn_archieve.gameObject.SetActive(true);
                        btn_unlock.gameObject.SetActiveEx(false);
                    }
                    else
                    {
                        this.btn_archieve.gameObject.SetActive(false);
                        btn_unlock.gameObject.SetActiveEx(true);
                        img_coin.gameObject.SetActive(config.unlock_type == 1);
                        img_diamond.gameObject.SetActive(config.unlock_type == 2);
                    }

                }
                else
                {
                    // Owned but not in use: only the use button shows.
                    btn_use.gameObject.SetActiveEx(true);
                    btn_unlock.gameObject.SetActiveEx(false);
                    this.btn_archieve.gameObject.SetActive(false);
                }

                
            }

            
            

            
            
            // 刷新属性
            this.item_control.text_value.text = config.control_display.ToString();
            // The numbers always show the selected car's display values. The bars below compare
            // them with the car in use.
            this.item_energy.text_value.text = config.energy_display.ToString();
            this.item_speed.text_value.text = config.speed_display.ToString();
            this.item_weight.text_value.text = config.weight_display.ToString();        
            // When viewing the car in use there is nothing to compare, so both the green and red
            // overlays of all four bars are emptied.
            if (GlobalUnit.gameData.useCarIndex == referData.selectIndex)
            {
                item_control.fill_green.fillAmount = 0;
                item_control.fill_red.fillAmount = 0;
                this.item_energy.fill_green.fillAmount = 0;
                this.item_energy.fill_red.fillAmount = 0;
                this.item_speed.fill_green.fillAmount = 0;
                this.item_speed.fill_red.fillAmount = 0;
                this.item_weight.fill_green.fillAmount = 0;
                this.item_weight.fill_red.fillAmount = 0; 

            }
            else
            {
                // Baseline for the comparison is the car carManager reports as in use.
                CarConfig useConfig = GlobalUnit.carManager.useCar;
                CarConfig nextConfig = config;
                
                
                
                
                // control - bigger is better
                {
                    UI_Skin.ItemControl item = this.item_control;
                    var nextValue = nextConfig.control_display;
                    var useValue = useConfig.control_display;

                    
                    
                    
                    // Each fill is value divided by the largest value among the cars; the 1f
                    // forces float division. For example, with maxControl 10, use 6 and next 8
                    // give 0.6 and 0.8, so the slider sits at 0.6 with green up to 0.8, showing
                    // the gain. With use 8 and next 6, the slider sits at 0.6 and red reaches 0.8,
                    // showing the loss. Equal values show only the slider.
                    float useFill = (useValue * 1f) / GlobalUnit.carManager.maxControl;
                    float nextFill = (nextValue * 1f) / GlobalUnit.carManager.maxControl;
                    if (useValue == nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;
                    }
                    else if (useValue > nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = useFill;
                        item.hprogress.value = nextFill;

                    }
                    else
                    {
                        item.fill_green.fillAmount = nextFill;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;

                    }
                }
                
                // energy - bigger is better
                {
                    // Energy uses the same slider, green and red scheme as control, scaled by
                    // maxEnergy.
                    UI_Skin.ItemEnergy item = this.item_energy;
                    var nextValue = nextConfig.energy_display;
                    var useValue = useConfig.energy_display;
                    
                    float useFill = (useValue * 1f) / GlobalUnit.carManager.maxEnergy;
                    float nextFill = (nextValue * 1f) / GlobalUnit.carManager.maxEnergy;
                    if (useValue == nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;
                    }
                    else if (useValue > nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = useFill;
                        item.hprogress.value = nextFill;

                    }
                    else
                    {
                        item.fill_green.fillAmount = nextFill;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;

                    }
                }
                
                
                // speed - bigger is better
                {
                    // Speed uses the same scheme, scaled by maxSpeed.
                    UI_Skin.ItemSpeed item = this.item_speed;
                    var nextValue = nextConfig.speed_display;
                    var useValue = useConfig.speed_display;
                    
                    float useFill = (useValue * 1f) / GlobalUnit.carManager.maxSpeed;
                    float nextFill = (nextValue * 1f) / GlobalUnit.carManager.maxSpeed;
                    if (useValue == nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;
                    }
                    else if (useValue > nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = useFill;
                        item.hprogress.value = nextFill;

                    }
                    else
                    {
                        item.fill_green.fillAmount = nextFill;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;

                    }
                }
                
                { // weight
                    // Weight uses the same comparison, so a heavier car also gets the green
                    // overlay. It is scaled by maxWeight.
                    UI_Skin.ItemWeight item = this.item_weight;
                    var nextValue = nextConfig.weight_display;
                    var useValue = useConfig.weight_display;
                    
                    float useFill = (useValue * 1f) / GlobalUnit.carManager.maxWeight;
                    float nextFill = (nextValue * 1f) / GlobalUnit.carManager.maxWeight;
                    if (useValue == nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;
                    }
                    else if (useValue > nextValue)
                    {
                        item.fill_green.fillAmount = 0;
                        item.fill_red.fillAmount = useFill;
                        item.hprogress.value = nextFill;

                    }
                    else
                    {
                        item.fill_green.fillAmount = nextFill;
                        item.fill_red.fillAmount = 0;
                        item.hprogress.value = useFill;
                    }
                }
                  

                


            }

            
            // 渲染技能
            var skillConfig = ConfigManager.instance.GetConfig<SkillConfigConfig>().GetConfigById(config.skill_id);
            // A car whose skill_id has no skill config hides both the skill icon and the intro
            // text.
            if (skillConfig == null)
            {
                this.img_skill.gameObject.SetActive(false);
                this.text_intro.gameObject.SetActive(false);
            }
            else
            {
                // The icon loads asynchronously, so it may appear after the text is already shown.
                AlnoLor.UI.ImageEx.AsyncSet(this.img_skill, skillConfig.icon_path);
                this.text_intro.text = skillConfig.intro;
                this.img_skill.gameObject.SetActive(true);
                this.text_intro.gameObject.SetActive(true);
            }


            // Redraws every row so that the selection, in-use and lock markers follow the current
            // selectIndex.
            this.car_list.RefreshAllItem();
        }

        /// <summary>
        /// Does not change the selection itself; listeners of "CLICK_SHOP_ITEM" receive the row
        /// index and decide what to do with it.
        /// </summary>
        private void _OnClickCar(int index)
        {
            AlnoLor.LTEventCenter.SendNotify("CLICK_SHOP_ITEM", index);
        }

        /// <summary>
        /// Runs for each row the list draws. A fresh wrapper looks up the row's children every
        /// time, and all markers are set explicitly, so a reused row object carries no stale state.
        /// </summary>
        private void _OnRender_car_list(GameObject itemObj, int index)
        {
            CarListItemCar item = new CarListItemCar(itemObj);
            
            CarConfig config = GlobalUnit.carManager.GetCarByIndex(index, 1);
            
            ImageEx.AsyncSet(item.img_icon, config.icon_path);

            bool select_use = index == GlobalUnit.gameData.useCarIndex;
            item.img_use.gameObject.SetActiveEx(select_use);
            
            bool locked = GlobalUnit.carManager.IsLocked(index);
            item.img_lock.gameObject.SetActiveEx(locked);


            bool isSelect = this.referData.selectIndex == index;
            // select_bg 可选自己
            item.img_select_bg.gameObject.SetActiveEx(isSelect && !locked);
            
            item.img_select_boarder.gameObject.SetActiveEx(isSelect && locked);
            
            
            // The row index is stored on the handler so a click passes it to _OnClickCar. Plain
            // assignment replaces any earlier callback on a reused row instead of stacking
            // callbacks.
            item.img_normal_bg.index = index;
            item.img_normal_bg.onPointClick = this._OnClickCar;
            
            ImageEx.AsyncSet(item.img_rank, config.rank_icon);
            
        }

        /// <summary>
        /// Speed stat row: a slider with red and green fill images nested under it, plus the value
        /// text. _OnRefresh writes all three.
        /// </summary>
        public class ItemSpeed
        {
            public Transform rootTrans;
            public UnityEngine.UI.Slider hprogress;
            public UnityEngine.UI.Image fill_red;
            public UnityEngine.UI.Image fill_green;
            public Text text_value;

            public ItemSpeed(Transform trans)
            {
                this.rootTrans = trans;
                UISeeker _seeker = new UISeeker(this.rootTrans);
                this.hprogress = _seeker.SeekUI<Slider>("*hprogress");
                this.fill_red = _seeker.SeekUI<Image>("*hprogress/fill_red/*fill_red");
                this.fill_green = _seeker.SeekUI<Image>("*hprogress/fill_green/*fill_green");
                this.text_value = _seeker.SeekUI<Text>("*text_value");
            }
        }

        /// <summary>
        /// Weight stat row, with the same child layout as ItemSpeed.
        /// </summary>
        public class ItemWeight
        {
            public Transform rootTrans;
            public Text text_value;
            public Slider hprogress;
            public Image fill_red;
            public Image fill_green;

            public ItemWeight(Transform trans)
            {
                this.rootTrans = trans;
                UISeeker _seeker = new UISeeker(this.rootTrans);
                this.text_value = _seeker.SeekUI<Text>("*text_value");
                this.hprogress = _seeker.SeekUI<Slider>("*hprogress");
                this.fill_red = _seeker.SeekUI<Image>("*hprogress/fill_red/*fill_red");
                this.fill_green = _seeker.SeekUI<Image>("*hprogress/fill_green/*fill_green");
            }
        }

        /// <summary>
        /// Control stat row, with the same child layout as ItemSpeed.
        /// </summary>
        public class ItemControl
        {
            public Transform rootTrans;
            public Text text_value;
            public Slider hprogress;
            public Image fill_red;
            public Image fill_green;

            public ItemControl(Transform trans)
            {
                this.rootTrans = trans;
                UISeeker _seeker = new UISeeker(this.rootTrans);
                this.text_value = _seeker.SeekUI<Text>("*text_value");
                this.hprogress = _seeker.SeekUI<Slider>("*hprogress");
                this.fill_red = _seeker.SeekUI<Image>("*hprogress/fill_red/*fill_red");
                this.fill_green = _seeker.SeekUI<Image>("*hprogress/fill_green/*fill_green");
            }

        }

        /// <summary>
        /// Energy stat row, with the same child layout as ItemSpeed.
        /// </summary>
        public class ItemEnergy
        {
            public Transform rootTrans;
            public Text text_value;
            public Slider hprogress;
            public Image fill_red;
            public Image fill_green;

            public ItemEnergy(Transform trans)
            {
                this.rootTrans = trans;
                UISeeker _seeker = new UISeeker(this.rootTrans);
                this.text_value = _seeker.SeekUI<Text>("*text_value");
                this.hprogress = _seeker.SeekUI<Slider>("*hprogress");
                this.fill_red = _seeker.SeekUI<Image>("*hprogress/fill_red/*fill_red");
                this.fill_green = _seeker.SeekUI<Image>("*hprogress/fill_green/*fill_green");
            }
        }

        /// <summary>
        /// Wrapper for one car list row. The renderer rebuilds it on every draw rather than keeping
        /// it.
        /// </summary>
        public class CarListItemCar
        {
            public Transform _rootTrans;
            
            public LTPointHandlerForList img_normal_bg;
            public Image img_select_bg;
            public Image img_icon;
            public Image img_rank;
            public Image img_use;
            public Image img_lock;
            public Image img_select_boarder;
            
            public CarListItemCar(GameObject obj)
            {
                this._rootTrans = obj.transform;
                UISeeker _seeker = new UISeeker(_rootTrans);
                // The background is a list pointer handler rather than an Image; it carries the
                // row index for clicks.
                this.img_normal_bg = _seeker.SeekUI<LTPointHandlerForList>("*img_normal_bg");
                this.img_select_bg = _seeker.SeekUI<Image>("*img_select_bg");
                this.img_icon = _seeker.SeekUI<Image>("*img_icon");
                this.img_rank = _seeker.SeekUI<Image>("*img_rank");
                this.img_use = _seeker.SeekUI<Image>("*img_use");
                this.img_lock = _seeker.SeekUI<Image>("*img_lock");
                this.img_select_boarder = _seeker.SeekUI<Image>("*img_select_boarder");


            }
        }

    }
}
