using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using JsonFx.Json;
using UnityEngine.UI;
using Prime31;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
using ChartboostSDK;
using UnityEngine.Advertisements;
using Colorful;

public class Menu : MonoBehaviour 
{
	public static Menu I;
	public Camera cam_menu;
	public FacebookController facebook_controller;
	public TwitterController twitter_controller;
	public MyAdvertising adv_contoller;
	public HPManager hp_contoller;
	public static float last_volume;
	public static bool is_load_map = false;
	public static bool is_all_avaiable = false; //levels and cars
	public static bool is_show_intro_1 = false; //World level
    public static bool is_show_intro_2 = true; //Start pause;
    public static bool is_paused = false;
    public static bool is_tutorial_paused = false;
    public static bool is_garage = true;
    public static bool is_adv_show_interstitial = false;
    public static bool is_coins_doubler = false;
    public static bool is_magnet_pumpkins = false;
    public static bool is_already_show_rate_me = false;
    public static bool is_cheat_used = false;
    public static bool is_first_load_garage = true;
    public static bool is_unlock_full_game = false;
    public static bool is_site_lock = false;
    public static bool is_starter_pack = false;
    public static bool is_starter_pack_show_popup = false;
    public static bool is_special_pack_2 = false;
    public static bool is_special_pack_2_show_popup = false;
    public static bool is_halloween_pack_show_popup = false;
    public static bool is_promo_pack3_show = false;
    public static bool is_promo_pack4_show = false;
    public static int counter_rate_me = -1;
    public static float show_logos_time = 2f;
    public static bool replay_is_friends = false;
    public static List<ScreenPoser> screen_posers_list = new List<ScreenPoser>();
    public static List<ScreenScaler> screen_scalers_list = new List<ScreenScaler>();
    private bool is_show_logos = true;
  	private RaycastHit hit;
  	public LayerMask raycastLayers = 256;
  	public GameObject[] armor_games_gameobjects, addicting_games_gameobjects, y8_gameobjects, miniclip_gameobjects;
    public GameObject loading_circle;
    public GameObject block_screen_bg;

  	#region 0.1 Windows GUI
  		[Space(10)] [Header("Windows")]
      public GameObject w_background;
      public GameObject user_panel;
      public GameObject garage_block_bg;
  		// other 
  		public WindowGUI w_main_menu, w_map, w_garage, w_garage_tutorial, w_garage_no_money, w_take_photo, w_logos, w_loader, w_loader_login;
      public WindowGUI w_gameplay, w_intro_1, w_intro_2, w_complete, w_pause, w_reset_profile, w_exit, w_item_buy, w_donate, w_about;
      public WindowGUI w_achiements, w_help, w_settings, w_restore_purchases, w_saves, w_saves_confirm, w_rate_me;
      public GameObject Canvas_InputField;
      public WindowGUI w_rating, w_notifications, w_fuel_low, w_hp_info, w_cheats, w_save_fuel, w_adv_zd1, w_adv_zd2, w_multiplayer;
      public WindowGUI w_unlock_full_game, w_bonus_1000, w_y8_window, w_starter_pack, w_special_pack_2, w_halloween_pack, w_revive, w_bad_car, w_gdpr;
      public GameObject fps_counter, incorrect_window_size;
  	#endregion
  	#region 0.2 Menu levels
  		[Header("Map (Panel)")]
  		[Space(10)]
  		public Level[] levels;
        public Level[] levels_JOYSTICK; //sorted as in joystick list

        public Transform lvl_panel_tr, lvl_panel_border_point, lvl_panel_main_content, lvl_panel_map_go_block, lvl_panel_replay_bg;
        public Transform lvl_panel_halloween_rating_bg, lvl_panel_halloween_pack;
        private Vector3 lvl_panel_show_pos = new Vector3(-6f, 0, -9f);
        private Vector3 lvl_panel_hide_pos = new Vector3(-20f, 0, -9f);
  			
        public TextMesh lvl_name, lvl_points, lvl_points_small;
        public GameObject lvl_points_icon, lvl_time_icon;
        public TextMesh lvl_time;
        public Renderer[] lvl_stars = new Renderer[3];
        public Renderer[] loader_lvl_stars = new Renderer[3];
        public GameObject map_go, map_go_bg, map_go_with_ghost; Renderer map_go_with_ghost_ren;
        public GameObject map_go_with_ghost_bg, map_back, map_right_bottom, panel_hide, map_3lvl_locked;
        public Color map_point_green, map_point_orange, map_point_red, map_cursor_red;
        public Color shop_item_green, shop_item_orange, inactive_color;

  			public GameObject random_lvl_block;
        public TextMesh random_lvl_car_label, random_lvl_setting_label, random_lvl_time_label, random_lvl_mode_desc;

        public GameObject endless_lvl_block;
        public TextMesh endless_lvl_distance_label, endless_lvl_mode_desc;

        public GameObject tutorial_or_extreme_lvl_block;
        public TextMesh tutorial_or_extreme_lvl_label;

        public GameObject halloween_lvl_block;
        public TextMesh halloween_pumpkin_label, halloween_mode_desc;

        public GameObject transport_lvl_block;
        public TextMesh transport_fuel_canisters_label, transport_mode_desc;
        
        public Texture[] map_tasks_textures;
        public GameObject map_panel_stars_block, map_panel_tasks_block, loader_panel_tasks_block;
        public LevelTaskGUI[] map_panel_tasks = new LevelTaskGUI[3];
        public LevelTaskGUI[] loader_panel_tasks = new LevelTaskGUI[3];
  			
        public GameObject replay_panel, replay_title;
        private TextMesh replay_title_textmesh; float replay_hint_timer = 0f;
        public TextMesh replay_error_label_1, halloween_error_label_1, replay_error_label_2;
        public GameObject replay_coming_soon, replay_lines_container, replay_line_gui, replay_text_invite_friends;
        public Transform replay_loading;
        public GameObject replay_tab_all_bg, replay_tab_friends, replay_tab_friends_bg, replay_facebook_login;

        public GameObject rating_halloween_title, rating_halloween_block;
        public TextMesh rating_halloween_pos, rating_halloween_name, rating_halloween_pumpkins, rating_halloween_points, rating_halloween_name_check;
  	#endregion
  	#region 0.3 Menu Achievements
  		[Header("Achievements")]
  		[Space(10)]
  			public Achievement[] achievements;
  			public Transform achievements_progress;
  			public TextMesh achievements_count_label;
  			public Material ach_material_active, ach_material_inactive;
  			private float ach_progress_bar_scale_x = 230f;
  			public GameObject google_play_achievements_butt, game_center_achievements_butt;
  			public Color green_color_achievement;
  	#endregion
  	#region 0.4 Complete window
  		[Header("Results window")]
  		[Space(10)]
        public GameObject complete_main_block, complete_screenshot_block, complete_default_block, complete_surv_rating_block, complete_multiplayer;
        public TextMesh complete_distance_label;
        public Transform complete_distance_progress;
        public Transform complete_distance_last_progress;
        public static float complete_distance_progress_scale = 5.9f;
        public static float complete_distance_last_progress_start_pos = 0.0412f;
        public static float complete_distance_last_progress_end_pos = -0.04025f;
        public TextMesh complete_kill_zombies_label, complete_coins_label;
        public GameObject complete_coins_doubler_icon;
        public TextMesh coins_rewarded_label;
        public Transform coins_rewarded_button;
        private Collider coins_rewarded_button_collider;
        private Vector3 coins_rewarded_button_start_scale;
        public DateTime coins_rewarded_next_time;
        public TextMesh complete_points_label, complete_title_label;
        public GameObject complete_time_icon_block;
        public TextMesh complete_time_label, complete_delta_time_label;
        public Transform complete_hp_block;
  			public float complete_hp_block_start_local_scale_x;
        public TextMesh complete_hp_value;
        public GameObject complete_stars_block;
        public Renderer[] complete_stars = new Renderer[3];
        public Color color_red_text, color_red_bright_text, color_green_text;
        public GameObject mission_complete_stamp, mission_failed_stamp, new_record_stamp;
        public GameObject recommended_car_block;
        public TextMesh recommended_car_name;
        public GameObject complete_ach_unlock, play_with_ghost_block;
        public TextMesh ghost_players_nicknames;
        public GameObject complete_surv_distance_icon_block;
        public TextMesh complete_surv_distance_label;
        public TextMesh rating_surv_pos, rating_surv_name, rating_surv_points;
        public GameObject rating_surv_flag_prefab, rating_surv_marker;
        public Transform rating_surv_loading;
        public TextMesh rating_surv_error_label;
        public GameObject restart_button;
        public TextMesh multiplayer_results_pos, multiplayer_results_name, multiplayer_results_time, multiplayer_results_points;
        public Transform multiplayer_results_pos_marker;
        public GameObject pumpkin_icon_block;
        public TextMesh pumpkin_label;
        public GameObject transport_icon_block;
        public TextMesh fuel_canister_label;
  	#endregion
  	#region 0.5 In game GUI
  		[Space(10)] [Header("Gameplay GUI")]
  		public Button butt_accel;
  		public Button butt_fire;
  		public Button butt_nitro;
  		public Button butt_pause;
  		public Button butt_tilt_right;
  		public Button butt_tilt_left;

  		public TextMesh speed_label;
  		public Transform speed_arrow;
  		public float speed_arrow_angle;
  		public GameObject ammo_icon_go;
  		public TextMesh gun_ammo_label;
  		public Transform hp_block, hp_bar;
      public Renderer hp_bar_renderer;
  		public Transform fuel_block, fuel_bar;
  		public Transform nitro_block, nitro_bar;
  		public float fuel_nitro_max_scale;
  		public Renderer fuel_icon;
  		public GameObject[] nitro_panels_go;
  		public objDestructorHints hp_damage_instance;
        public GameObject car_progress_block;
        public Transform progress_dist_car;
        public float progress_dist_start_pos, progress_dist_length;
        public Transform progress_dist_line;
        public float progress_dist_scale;
        public GameObject header_cup_icon, header_wheel_icon, header_canister_icon;
        private float maxSwipeTime = 0.25f;

        public objDestructorHints[] hints_instance;
  			public objDestructorHints[] hints_damage_instance;
  	#endregion

  	#region 0.6 Garage Shop
      [Space(10)][Header("Garage GUI")]
      public CoinsGUI coins_label, coins_additional_label, coins_label_gameplay;
      public DonateItem[] donate_items;
      public DonateItem[] donate_items_ios;
      public DonateItem[] donate_items_android_additional;
      public GameObject[] donate_remove_ads_levels;
      public GameObject donate_bottom_thanks_label, donate_bottom_adv_label;
      public GameObject donate_button, donate_button_attention;
      public Transform donate_button_fuel_low;
      public GameObject starter_pack_block;
      private Transform donate_button_trans;
      public GameObject offer_wall_button;
      public TextMesh user_name_label;
      public Renderer user_flag_icon;
      public GameObject grand_total_points_icon;
      public TextMesh grand_total_points_label;
      public GameObject car_take_photo_garage;
      public TextMesh car_label;
      public GameObject car_hp_block;
  		public TextMesh car_hp_value;
  		private bool is_now_animating_hp = false;
  		public Color hp_green_color_old, hp_green_color, hp_yellow_color, hp_orange_color;
  		public Transform car_hp_progress;	private float car_hp_progress_scale = 151f;
  		public GameObject upgrades_panel_main;
  			public GameObject upgrades_panel, decals_panel;
  			public Renderer upgrades_decals_switch_button;
  			public Texture2D upgrades_texture;
  			public Texture2D decals_texture;
      public TextMesh no_money_1_tm, no_money_2_tm;
      public GameObject no_money_window_buttons_for_buy, no_money_window_buttons_for_preview;
      public GameObject upgrades_progress_split_prefab;
      public GameObject arrow_car_next; Renderer arrow_car_next_ren; 
      public GameObject arrow_car_prev; Renderer arrow_car_prev_ren;
      public Color arrow_car_orig_color, arrow_car_anim_color;
      private bool is_anim_arrow_car_prev, is_anim_arrow_car_next;
      private bool is_available_car_buy; 
      public GameObject car_locked_block;
			public GameObject car_buy;
        private Renderer car_buy_renderer;
			public TextMesh car_locked_label, car_create_price;
		public GameObject butt_go;
        public GameObject butt_go_attention;
			private bool is_go_after_attention = false;
			private float butt_go_last_time_clicked;
      private bool is_garage_tutorial_already_completed = false;
      public GameObject capture_video;
      public Material capture_video_on, capture_video_off;
      public GameObject capture_video_share;
      private Transform capture_video_share_trans;
      private Vector3 capture_video_share_start_scale;
		private List<GameObject> window_buttons = new List<GameObject>();
		public ShopItem[] shop_items;
		public ShopItem[] decals_items;
		public Color item_color_anim_2, item_color_anim_2_without_transp, item_color_anim_3, item_color_anim_4;
		public string item_name_for_buy;
		public TextMesh item_title;
		public Renderer item_icon_renderer;
		public TextMesh item_desc, item_price;
		public TextMesh buy_window_title;
		public Transform buy_button_item_ok, buy_button_item_ok_rewarded;
		public GameObject buy_window_close;
	#endregion

	#region 0.6.2 Map variables
		public TextMesh recommended_car_name_garage;
	#endregion
	#region 0.7 Help
  		private float min_value_change_button = 400f;
  		public static int help_page_index = 0;
  		public static int auto_tutorial_index = 0;
  		public static int last_completed_tutorial_index = -1;
  		public static float timer_show_tutorial, last_time_show_tutorial;
        public static float show_tutorial_duration = 1.5f;
		[Header("Tutorial (Help)")]
		[Space(10)]
  		public HelpItem[] help_items;
  			public GameObject help_next, help_prev, help_close;
  			public TextMesh help_timer;
  			public GameObject help_points_container, help_point_big_prefab, help_point_small_prefab;
  			public GameObject help_accel_default_touch, help_accel_tvos, help_accel_pc;
  			public GameObject help_fire_default_touch, help_fire_tvos, help_fire_pc;
  			public GameObject help_nitro_default_touch, help_nitro_tvos, help_nitro_pc;
  			public GameObject help_tilt_accelerometer, help_tilt_buttons, help_tilt_tvos, help_tilt_pc;
  			public GameObject help_text_tap_something, help_text_tap_tvos, help_text_tap_pc;
  			public GameObject help_block_speed_and_fuel;
  			private bool is_now_auto_tutorial = false;
  	#endregion
  	#region 0.8 Settings
  		#region General elements
  		[Space(10)] [Header("Settings")]
  		public GameObject notification_toggle_go;
  		public Renderer notification_toggle_lamp;
  		public Material notification_toggle_mat_a, notification_toggle_mat_na;
      public Renderer post_effects_toggle_lamp;
  		public Renderer vibration_toggle_lamp, fps_toggle_lamp;
  		public TextMesh graphics_quality_label;
  		public Renderer graphics_quality_icon;
  			public Material[] graphics_quality_mats = new Material[3];
  		public TextMesh game_center_toggle_label;
  		public Renderer game_center_toggle_icon;
  		public GameObject game_center_toggle;
  		public TextMesh google_play_toggle_label;
  		public Renderer google_play_toggle_icon;
  		public GameObject google_play_toggle;
  		public TextMesh facebook_toggle_label;
  		public Renderer facebook_toggle_icon;
  		public GameObject facebook_toggle;
  		public TextMesh twitter_toggle_label;
  		public Renderer twitter_toggle_icon;
  		public GameObject twitter_toggle;
  		public GameObject restore_purchase_butt;
  		public TextMesh w_restore_purchases_label;
  		public TextMesh sync_hint_label;
  		public GameObject vibration_butt;
  		public GameObject tilt_toggle_butt;
      public Renderer tilt_icon;
      public Texture2D tilt_accelerometer, tilt_buttons;

      public GameObject cross_sound, cross_music, pause_cross_sound, pause_cross_music;
      public GameObject[] childs_in_info;
  		public GameObject main_info;
  		public GameObject main_achievements_big;   public TextMesh player_prefs_debug;
  		#endregion

  		#region Translate elements
  			[Space(10)] [Header("Translate")]
  			public Renderer setting_lang_flag;
  			public TextMesh setting_lang_text_mesh;
  			public GameObject panel_social;
  			public GameObject panel_social_zd1;
  			public GameObject panel_social_with_vk;
  			public GameObject panel_social_with_vk_zd1;
  			public GameObject panel_store_badges;
  			public TextMesh about_label_version_game;
  			public GameObject about_vibration;
  			public Transform about_footer;
  			public Transform about_end_point;
  		#endregion

  		#region Saves elements
  			[Space(10)] [Header("Saves")]
  			public TextMesh save_confirm_label;
  			public TextMesh local_zombies_kill, local_coins, local_grand_total;
  			public TextMesh server_zombies_kill, server_coins, server_grand_total, server_save_time;
  			public Renderer local_button, server_button;
  			private bool is_selected_server_save;
  		#endregion
  	#endregion
  #region 0.9 Mouse and Touch elements
  	[Space(10)]
	public Color color_normal;
	public Color color_light;
	private Color color_last;
	private Renderer last_gui = null;
	private Collider last_collider = null;
	private Vector2 began_tap_pos;
	private float fingerStartTime = 0.0f;

	public GameObject current_button = null;
	private Renderer current_button_ren;
	private float joystick_start_realtime;

	public GameObject last_button = null;
	public Color joystick_color_1, joystick_color_2;

	private Vector2 touchpad_delta_final;
	public bool is_but_alredy_selected = false;
	private int last_gamed_pad_status = -1;
	private bool isNullClick = true;

	private Renderer button_hover_ren;
	private Color button_hover_color;
	private bool button_hover_ignore;
	public Color hover_color, hover_color_transp, hover_color_transp_light;

	private int about_zd_logo_clicks = 0;
    private int sound_button_clicks = 0;
    private int music_button_clicks = 0;
    private int donate_clicks = 0;
  #endregion
  #region 0.10 Multiplayer
  	public GameObject multiplayer_screen_1, multiplayer_create_butt, multiplayer_connect_butt, multiplayer_disconnect_but;
  	public GameObject multiplayer_screen_2, multiplayer_screen_levels;
  	public TextMesh multiplayer_logs;
  #endregion
  #region 0.11 Rewarded video
  	public GameObject rewarded_fuel;
    public TextMesh revive_timer;
    private DateTime revive_rewarded_next_time;
    public static int coins_rewarded = 0; public static bool is_already_use_rewarded = false;
    private DateTime donate_coins_rewarded_next_time;
    public GameObject donate_coins_rewarded;
    private Collider donate_coins_rewarded_collider;
  	public GameObject donate_coins_rewarded_attention;
  	public TextMesh donate_coins_rewarded_timer;
  	private DateTime upgrade_rewarded_next_time;
  	public int upgrade_rewarded_car_id = -1;
  	public ShopItem upgrade_rewarded_item = null;
  	private bool is_init_upgrade_rewarded = false;
  #endregion

    private int last_screen_height = 480;
    private int last_screen_width = 800;
    private int dis_adv_key_value = 33;
    public float test_value;
    public Color test_color;

    public TextMesh test_logs; public float test_logs_scroll;
    public List<string> test_logs_list = new List<string>();
    public Transform go_to_google_play, go_to_appstore;
    public TextMesh zd2_promo_mobile_text;
    public GameObject zd2_promo_close_button;
    public GameObject adv_block_standart, adv_block_partner;

    void Awake ()
    {
        SceneManager.sceneLoaded += SceneLoaded;
        DontDestroyOnLoad(gameObject);
        I = this;
        GameObject main_data = Instantiate(Resources.Load("_MainData")) as GameObject;
        main_data.transform.SetParent(transform);

    	useGUILayout = false;
    	for (int i = 0; i < armor_games_gameobjects.Length; i++) 
    	{
    		if (armor_games_gameobjects[i] != null)
    		Destroy(armor_games_gameobjects[i].gameObject);
    	}
    	for (int i = 0; i < addicting_games_gameobjects.Length; i++) 
    	{
    		if (addicting_games_gameobjects[i] != null)
    		Destroy(addicting_games_gameobjects[i].gameObject);
    	}
        for (int i = 0; i < y8_gameobjects.Length; i++)
        {
            if (y8_gameobjects[i] != null)
            Destroy(y8_gameobjects[i].gameObject);
        }
        for (int i = 0; i < miniclip_gameobjects.Length; i++)
        {
            if (miniclip_gameobjects[i] != null)
            Destroy(miniclip_gameobjects[i].gameObject);
        }
    }

    void Start ()
    {
  		isNullClick = true;
  		Main.isTouch = true;
  		Main.isJoystick = false;
  		ChangeSound(false);

		if(is_show_logos && !Application.isEditor)
		{
			StartCoroutine(ShowCompanyLogos());
		}
		else
		{
			Init();
		}

    #region PP: Graphics settings
      GFX default_gfx = GFX.HIGH;
      if (Application.isEditor) 
      {
        default_gfx = GFX.ULTRA;
      }
      int saved_gfx = Main.GET_SecurePlayersPrefs("GFX", (int)default_gfx);

      if (BridgePHP.sn == SN_PLATFORM.PC_STEAM)
      {
        saved_gfx = QualitySettings.GetQualityLevel();
        if (saved_gfx > 2)
          saved_gfx = (int)default_gfx;
      }
      
			if (saved_gfx <= 2)
				Main.GraphicsQuality = (GFX)saved_gfx;

			SetGraphicsSettings(false);
    #endregion
      
    #region PP: Notification settings
		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.AMAZON)
		{
			MyNotifications.is_active = Main.GET_SecurePlayersPrefs("is_notifications", 1);
		}
		else
		{
			MyNotifications.is_active = 0;
		}
    #endregion

		if (BridgePHP.sn != SN_PLATFORM.GOOGLE_PLAY)
		{
			replay_tab_friends.SetActive(false);
		}

		//if vibration is available
		if (SystemInfo.supportsVibration)
		{
			TouchSense.is_vibro_enabled = Main.GET_SecurePlayersPrefs("is_vibro_enabled", 0) == 0 ? true : false;
		}
		else
		{
			TouchSense.is_vibro_enabled = false;
		}

        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.AMAZON)
        {
            CheckForSpecialPacks();
        }
        AboutTacticeEffects(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY);

        Main.isTiltWithButtons = Main.GET_SecurePlayersPrefs("isTiltWithButtons", 0) == 1;
        Main.isFPS = Main.GET_SecurePlayersPrefs("isFPS", 0) == 1;
        Main.isLogs = Main.GET_SecurePlayersPrefs("isLogs", 0) == 1;

        if (fps_counter != null)
        {
          fps_counter.SetActive(Main.isFPS);
        }
		
        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON)
        {
			//show counter for rate_me window
			counter_rate_me = Main.GET_SecurePlayersPrefs("rm", 0);
		  
		  	RewardsInitOnStart();
		}
		else if(BridgePHP.sn == SN_PLATFORM.TIZEN)
		{
			counter_rate_me = Main.GET_SecurePlayersPrefs("rm", 0);
		}

		is_cheat_used = Main.GET_SecurePlayersPrefs("cheat", 0) == 1;
		last_screen_height = Screen.height;
		last_screen_width = Screen.width;
		ChangeScreenOrthographicSize();
		SetStartScaleForButtons();
		UpdateAchievements();
		UpdateHelpItemsStatus();
		CheckDonateItems();
        
		arrow_car_prev_ren = arrow_car_prev.GetComponent<Renderer>();
		arrow_car_next_ren = arrow_car_next.GetComponent<Renderer>();

        map_go_with_ghost_ren = map_go_with_ghost.GetComponent<Renderer>();
        car_buy_renderer = car_buy.GetComponent<Renderer>();
        
        replay_title_textmesh = replay_title.GetComponent<TextMesh>();
		donate_button_trans = donate_button.transform;

        coins_rewarded_button_start_scale = coins_rewarded_button.localScale;
        complete_hp_block_start_local_scale_x = complete_hp_block.localScale.x;
        
        inactive_color = Color.white;
		inactive_color.a = 0.3f;

		LoadingCircle(false, false);

		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE)
		{
			if (facebook_controller != null)
			facebook_controller.gameObject.SetActive(true);
			if (twitter_controller != null)
			twitter_controller.gameObject.SetActive(true);
		}

        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON || BridgePHP.sn == SN_PLATFORM.WINDOWS
            || BridgePHP.sn == SN_PLATFORM.TIZEN || BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS)
        {
            if (adv_contoller != null)
            adv_contoller.Init();
        }
        else
        {
            if (adv_contoller != null)
            adv_contoller.enabled = false;
        }

        if (BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW || BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS || BridgePHP.sn == SN_PLATFORM.PC_STEAM)
        {
            map_back.SetActive(true);
            map_right_bottom.SetActive(false);
            main_info.SetActive(false);
            main_achievements_big.SetActive(true);
        }
        else
        {
            main_info.SetActive(true);
            map_back.SetActive(!IsGamepadAvailable());
            map_right_bottom.SetActive(!IsGamepadAvailable());
            main_achievements_big.SetActive(false);
        }
    }

    private void AboutTacticeEffects(bool is_show)
    {
        about_vibration.SetActive(is_show);
        Vector3 about_footer_pos = about_footer.localPosition;
        about_footer_pos.y = is_show ? -13.4f : -12f;
        about_footer.localPosition = about_footer_pos;
        Vector3 about_end_point_pos = about_end_point.localPosition;
        about_end_point_pos.y = is_show ? -16f : -14.6f;
        about_end_point.localPosition = about_end_point_pos;
    }

    private void SetStartScaleForButtons()
    {
    	butt_accel.SetScale();
    	butt_fire.SetScale();
    	butt_nitro.SetScale();
    	butt_pause.SetScale();
    	butt_tilt_left.SetScale();
    	butt_tilt_right.SetScale();

    	bool is_current_platform_multiplatform = false;
    	#if UNITY_STANDALONE || UNITY_EDITOR || UNITY_WEBGL
    	is_current_platform_multiplatform = true;
    	#endif

    	bool is_adv_or_ios = false;
    	#if UNITY_IPHONE
    	is_adv_or_ios = true;
    	#endif

    	if (is_current_platform_multiplatform)
    	{
        if (is_adv_or_ios) 
        {
          butt_pause.trans.gameObject.SetActive(false);
        }

        butt_accel.trans.gameObject.SetActive(false);
	      butt_fire.trans.gameObject.SetActive(false);
	      butt_nitro.trans.gameObject.SetActive(false);
	      butt_tilt_left.trans.gameObject.SetActive(false);
	      butt_tilt_right.trans.gameObject.SetActive(false);
		}
    }

    private void ChangeSound(bool is_change)
    {
      if (is_change)
      {
        Main.isSound = !Main.isSound;
        if (Main.isSound)
        {
          Main.SET_SecurePlayersPrefs("isSound", 0);
        } 
        else
        {
          Main.SET_SecurePlayersPrefs("isSound", 1);
        }

        if (CarController.I != null && CarController.I.myaudio != null)
        {
          if (Main.isSound)
          {
            if (!is_garage)
            {
              CarController.I.myaudio.Play();
            }
          }
          else
          {
            CarController.I.myaudio.Stop();
          }
        }
      }
      else
      {
        Main.isSound = Main.GET_SecurePlayersPrefs("isSound", 0) == 0 ? true : false;
      }

      cross_sound.SetActive(!Main.isSound);
      pause_cross_sound.SetActive(!Main.isSound);
    }

    public static void LoadMusicPrefs()
    {
      Main.isMusic = Main.GET_SecurePlayersPrefs("isMusic", 0) == 0 ? true : false;
    }

    private void ChangeMusic(bool is_change)
    {
      if (is_change)
      {
        Main.isMusic = !Main.isMusic;
        if (Main.isMusic)
        {
          Main.SET_SecurePlayersPrefs("isMusic", 0);
        } 
        else
        {
          Main.SET_SecurePlayersPrefs("isMusic", 1);
        }

        if (Main.isMusic)
        {
          if (is_garage && !SoundScript.MenuMusic.isPlaying)
          {
            SoundScript.PlayMusic(SoundScript.MenuMusic, true);
          }
          else if (!is_garage && !is_paused && !SoundScript.RaceMusic.isPlaying)
          {
            SoundScript.PlayMusic(SoundScript.RaceMusic, false);
          }
        }
        else
        {
          SoundScript.MenuMusic.Stop();
          SoundScript.RaceMusic.Stop();
        }
      }
      else
      {
        LoadMusicPrefs();
      }

      cross_music.SetActive(!Main.isMusic);
      pause_cross_music.SetActive(!Main.isMusic);        
    }

    IEnumerator ShowCompanyLogos()
    {
        w_logos.Show(false);
        yield return new WaitForSeconds(show_logos_time);
        Init();
    }
    
    void Init ()
    {
        Main.LoadLevel("garage", false);
    }

    void SceneLoaded(Scene scene, LoadSceneMode m)
    {
        Main.isBlockInputThenLoadingLevel = false;
    	if (scene.buildIndex == 0)
    	{
    		return;
    	}

        is_garage = scene.buildIndex == 1 ? true : false;
        Main.DebugLog("SceneLoaded: " + scene.buildIndex + " (" + scene.name + "), is_garage: " + is_garage);

        is_tutorial_paused = false;
        bool is_advShow = false;
        ResumePause(false);

    	if (scene.buildIndex == 1)
    	{
            bool is_show_rating_window = true;
			if(Fuel.I != null && !Fuel.I.enabled)
			{
				Fuel.I.enabled = true;
			}

			if(!is_first_load_garage && !w_main_menu.gameObject.activeSelf)
			{
				//Splash screen is hidden -> show map or garage. Or we show it when we came from level (prev level was 0 - tutorial)
				if(is_load_map || CarController.is_multiplayer || (Main.current_level != null && Main.current_level.id == 0))
				{
          if (IsGamepadAvailable())
          {
            Main.current_level_clicks = 0;
          }
          else if (is_load_map)
          {
            Main.current_level = null;
          }
          
          if (CarController.is_multiplayer)
          {
            Main.current_level = null;
            w_main_menu.Show(false);
          }
          else
          {
            w_map.Show(false);
          }

					RefreshGarage();
				}
				else
				{
					w_garage.Show(false);
				}

        CarController.is_play_with_ghost = CarController.is_multiplayer = false;
				w_gameplay.Hide();
				w_complete.Hide();

                if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON 
                    || BridgePHP.sn == SN_PLATFORM.WINDOWS || BridgePHP.sn == SN_PLATFORM.TIZEN || BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS)
                {
                		bool is_promo_window_shown = false;

                		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY && adv_contoller != null && !is_starter_pack_show_popup && !is_special_pack_2_show_popup && !is_halloween_pack_show_popup)
                		{
                			if (is_adv_show_interstitial && Fuel.I != null && !Fuel.is_unlimit && Fuel.GetGlobalFuel() <= 0)
                			{
                				bool result = adv_contoller.ShowPromo(1, false);
	                			is_promo_window_shown = result;
                			}

                			if (!is_adv_show_interstitial && !is_promo_window_shown && Main.HAS_KeyPlayersPrefs("first_donate_and_attempts"))
                			{
                				int counter_for_first_donate = Main.GET_SecurePlayersPrefs("first_donate_and_attempts", 0) + 1;
                				if (counter_for_first_donate <= 3)
                				{
                					if (counter_for_first_donate == 3)
                					{
                						bool result = adv_contoller.ShowPromo(2, false);
		                					is_promo_window_shown = result;
                						if(result)
                						{
                							Main.SET_SecurePlayersPrefs("first_donate_and_attempts", counter_for_first_donate);
                						}
                					}
                					else
                					{
                						Main.SET_SecurePlayersPrefs("first_donate_and_attempts", counter_for_first_donate);
                						Main.DebugLog("Increment first_donate_and_attempts: " + counter_for_first_donate);
                					}
                				}
                			}

                			if (is_adv_show_interstitial && !is_promo_window_shown && is_promo_pack3_show)
                			{
                				bool result = adv_contoller.ShowPromo(3, false);
	                			if(result)
	                			{
	                				is_promo_pack3_show = false;
	                				is_promo_window_shown = true;
	                			}
                			}

    		    			if (is_promo_pack4_show && !is_promo_window_shown)
	                        {
	                          bool result = adv_contoller.ShowPromo(4, false);
	                          if(result)
	                          {
	                            is_promo_pack4_show = false;
	                            is_promo_window_shown = true;
	                          }
	                        }
						}

                		if (is_promo_window_shown)
                		{
                			is_advShow = true;
                			SwitchUpgradesOrDecals(true, false);
                		}
                		else
                		{
                			if (!is_already_show_rate_me && counter_rate_me > 0 && counter_rate_me % 10 == 0)
				        	{
				          		is_already_show_rate_me = true;
						        w_rate_me.Show(false);
						    }
                            
                			if (adv_contoller != null && !IsNeedShowGarageTutorial())
	                        {
	                          adv_contoller.ShowAdv();
	                        }
                		}

                        if (is_starter_pack_show_popup)
                        {
                          Purchaser.I.InitializePurchasing();
                          w_starter_pack.Show(false);
                          is_starter_pack_show_popup = false;
                        }
                        else if (is_special_pack_2_show_popup)
                        {
                          Purchaser.I.InitializePurchasing();
                          w_special_pack_2.Show(false);
                          is_special_pack_2_show_popup = false;
                        }
                        else if (is_halloween_pack_show_popup)
                        {
                          Purchaser.I.InitializePurchasing();
                          w_halloween_pack.Show(false);
                          is_halloween_pack_show_popup = false;
                        }
                }
			}
			else
			{
                if (is_first_load_garage)
                {
                  //For low graphic not need to set ClearFlags = 3 
                  if ((int)Main.GraphicsQuality < 2)
                  {
                    cam_menu.clearFlags = CameraClearFlags.Nothing;
                  }
                  
                  ChangeMusic(false);

	        		if(Main.isShowGDPR)
                	{
	        			w_gdpr.Show(false);
	        		}
                	else if (MyNotifications.is_active == -1)
                  {
                    is_show_rating_window = false;
                    w_notifications.Show(false);
                  }
                  else
                  {
                    bool is_need_login = false;
                    if (BridgePHP.sn == SN_PLATFORM.WEBGL_VK || BridgePHP.sn == SN_PLATFORM.WEBGL_KONG)
                    {
                      if (string.IsNullOrEmpty(BridgePHP.sid) || string.IsNullOrEmpty(BridgePHP.auth_key))
                      {
                        is_show_rating_window = false;
                        w_loader_login.Show(false);
                        is_need_login = true;
                      }
                    }
                    if (!is_need_login)
                    {
                      if (BridgePHP.sn == SN_PLATFORM.IFREE)
                      {
                    	if(!Main.HAS_KeyPlayersPrefs("co") && GetCoins() == 0)
                    	{
                    		Main.SET_SecurePlayersPrefs("co", 1000);
                            w_bonus_1000.Show(false);
                            Main.DebugLog("Bonus - 1000 Coins.");
                    	}
                    	else
                    	{
					    	w_main_menu.Show(false);
                    	}
                      }
                      else
					  {
						w_main_menu.Show(false);
					  }
                    }
                  }

                  is_first_load_garage = false;
				}
				RespawnCar();
			}

			if(is_show_rating_window && Main.isMusic && is_garage && !SoundScript.MenuMusic.isPlaying)
			{
				SoundScript.PlayMusic(SoundScript.MenuMusic, true);
			}

			if(!is_advShow)
			{
				SwitchUpgradesOrDecals(true, true);
			}
    	}
    	else
    	{
    		Main.I.CheckDeadMoroz();
    		RespawnCar();
    		w_garage.Hide();
    		w_gameplay.Show(false);
    	}
    }

	void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (!Application.isEditor)
            if (!TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled)
            TouchSense.instance.stopPlayingBuiltinEffect();

            OnPause();
        }
        else
        {
          if (Fuel.I != null && !Fuel.is_unlimit)
          {
            Fuel.I.CheckFuelForRefresh();
          }

          if (WindowGUI.current == w_complete && Screenshoter.I != null)
          if (complete_main_block.activeSelf)
          if (Screenshoter.I.complete_screenshot_renderer.gameObject.activeSelf)
          {
            Screenshoter.I.complete_screenshot_renderer.gameObject.SetActive(false);
          }
          
          if (MyNotifications.is_active == 1)
          {
            MyNotifications.ClearAll(false);
          }
        }
    }
 
    void OnApplicationFocus(bool focusStatus)
    {
    	if (!focusStatus)
    	{
    		OnPause();
    	}
    }

    void OnPause()
    {
    	if (!is_garage)
    	if(!is_paused && !CarController.is_gameover && !w_save_fuel.gameObject.activeSelf)
    	if(Time.timeScale > 0)
    	{
    		Pause(true);
    	}
    }

    public bool GoToBackWindow()
    {
        WindowGUI current_window = WindowGUI.current;
        if(WindowGUI.current_child != null)
        {
        	current_window = WindowGUI.current_child;
        }

        if(current_window != null)
        if(current_window.back_window != null || WindowGUI.last_window != null)
        {
        	if(current_window.back_window != null)
        	{
        		current_window.back_window.Show(false);
        	}
        	else
        	{
        		WindowGUI.last_window.Show(false);
        	}

        	return true;
        }        	

        return false;
    }

    public void Escape()
    {
		if (Chartboost.isInitialized() && Chartboost.isImpressionVisible())
		    return;

		if (CarController.is_multiplayer)
		if (WindowGUI.current == w_multiplayer)
		if (multiplayer_screen_2.activeSelf)
			return;

		if (Main.isBlockInputThenLoadingLevel || block_screen_bg.activeSelf || !isNullClick)
		    return;

    	if (!is_garage)
    	{
    		if (!is_paused && !CarController.is_gameover && !w_save_fuel.gameObject.activeSelf)
    		{
    			Pause(true);
    		}
    		else if (is_paused && w_pause.gameObject.activeSelf)
			{
				ResumePause(true);
    		}
    		else if (w_save_fuel.gameObject.activeSelf)
			{
                ResumePause(false);
                w_gameplay.Show(false);
    		}
            else if (w_revive.gameObject.activeSelf)
            {
              ReviveCancel();
            }
    		else if (complete_screenshot_block.activeInHierarchy)
    		{
    			if(Screenshoter.I != null)
    			{
    				Screenshoter.I.HideInComplete();
    			}
    		}
    		else if (complete_main_block.activeInHierarchy || w_intro_1.gameObject.activeInHierarchy)
    		{
                ExitToGarage();
			}
            else if (!CarController.is_gameover)
            {
                GoToBackWindow();
    		}
    	}
        else
        {
            if (Time.time > butt_go_last_time_clicked)
            {
            	if (w_saves.gameObject.activeSelf)
            	{
            		return;
            	}

                if (WindowGUI.current == w_map 
                  && Main.current_level != null 
                  && WindowGUI.current_child != w_unlock_full_game
                  && (!IsGamepadAvailable() || (IsGamepadAvailable() && Main.current_level_clicks >= 2)))
                {
                  HideMapPanel(true);
                }
                else if (!GoToBackWindow())
                {
                    if (w_main_menu.gameObject.activeSelf)
                    {
                        w_exit.Show(false);
                    }
                }
            }
        }
    }

    public void ShowSaveFuelWindow(int fuel_used_perc)
    {
      Pause(false);
      w_save_fuel.Show(false);
      Main.AnalyticsShowSaveFuelWindow(fuel_used_perc);
    }

    void Pause(bool show_window_pause, bool is_tutorial = false)
    {
		if(!CarController.is_gameover)
		{
			if (!Application.isEditor)
			{
				//stop vibro(cancel cycle) for don't drain battery
				if (!TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled)
				TouchSense.instance.stopPlayingBuiltinEffect();
			}

            if (is_tutorial)
            {
                SoundScript.Nitro1.Pause();
                SoundScript.Nitro2.Pause();
            }

            if (Main.isSound && CarController.I != null && CarController.I.myaudio.isPlaying)
            {
                CarController.I.myaudio.Pause();
            }

            last_volume = AudioListener.volume;

            if (!is_tutorial)
            {
                AudioListener.volume = 0f;
            }
    		Time.timeScale = 0;
    		
    		if(!is_tutorial && Main.isMusic && !is_garage && SoundScript.RaceMusic.isPlaying)
    			SoundScript.RaceMusic.Pause();

    		if (auto_tutorial_index < help_items.Length && auto_tutorial_index >= 0 && w_gameplay.gameObject.activeSelf && w_help.gameObject.activeSelf)
    		{
                is_tutorial_paused = true;
    			w_gameplay.Hide();
    		}
    		else
    		{
                is_tutorial_paused = false;
    		}

    		if(CarController.I != null)
            {
                CarController.I.ClearHints();
            }

    		if(show_window_pause)
    		{
    			is_paused = true;
    			w_pause.Show(false);
    			adv_contoller.AdMobShow();
    		}
		}
    }
    public void ResumePause(bool is_go_back_screen)
    {
    	if(Time.timeScale < 1f)
    	{
    		is_paused = false;
    		Time.timeScale = 1;
    		AudioListener.volume = last_volume;
    		
            if (Main.isSound && CarController.I != null && !CarController.I.myaudio.isPlaying)
            {
    			CarController.I.myaudio.Play();
            }

            if (Main.isMusic && !is_garage && !SoundScript.RaceMusic.isPlaying && CarController.is_started)
            	SoundScript.PlayMusic(SoundScript.RaceMusic, false);

            if (is_go_back_screen && !is_garage)
            {
              if (is_tutorial_paused)
              {
                is_tutorial_paused = false;
                is_paused = false;
                w_gameplay.Show(false);
                ShowHelp(auto_tutorial_index, true);
              }
              else
              {
                adv_contoller.AdMobHide();
                GoToBackWindow();
              }
            }
    	}
    }
    void FullScreen()
    {
      	Screen.fullScreen = !Screen.fullScreen;
      	if(!Screen.fullScreen)
        	Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height,true);
    }

    void ChangePosers()
	{
	  	foreach (ScreenPoser posItem in screen_posers_list)
	  	{
          if(posItem != null)
            if(posItem.gameObject != null)
	    	    posItem.updatePosition();
	    }

	    for (int i = 0; i < screen_scalers_list.Count; i++) 
	    {
	      ScreenScaler scaleItem = screen_scalers_list[i];
	      scaleItem.updateScale();
	    }

	    last_screen_height = Screen.height;
	    last_screen_width = Screen.width;
	}

  void ChangeScreenOrthographicSize()
  {
    Main.UpdateAspectRatio();
    if(Main.aspect_ratio <= 1.26f)//4:3
    {
      cam_menu.orthographicSize = 6.4f;
    	CameraGarage.field_of_view = 63;
    	CarController.min_dist = 7f;
    	CarController.max_dist = 13f;
      CarController.camera_z_pos = 1f;
    }
    else if(Main.aspect_ratio <= 1.34f)
    {
    	cam_menu.orthographicSize = 6.2f;
    	CameraGarage.field_of_view = 60;
    	CarController.min_dist = 7f;
    	CarController.max_dist = 12.5f;
      CarController.camera_z_pos = 0.8f;
    }
    else if(Main.aspect_ratio <= 1.51f)
    {
      cam_menu.orthographicSize = 6f;
    	CameraGarage.field_of_view = 58;
    	CarController.min_dist = 5f;
    	CarController.max_dist = 11f;
      CarController.camera_z_pos = 0.4f;
    }
	else if(Main.aspect_ratio < 1.61f)
	{
		cam_menu.orthographicSize = 5.3f;
		CameraGarage.field_of_view = 59;
		CarController.min_dist = 5f;
		CarController.max_dist = 10.5f;
		CarController.camera_z_pos = 0.3f;
	}
    else if(Main.aspect_ratio < 1.8f)
    {
      cam_menu.orthographicSize = 5;
      CameraGarage.field_of_view = 55;
    	CarController.min_dist = 5f;
    	CarController.max_dist = 10.5f;
      CarController.camera_z_pos = 0f;
    }
    else
    {
      cam_menu.orthographicSize = 4.8f;
      CameraGarage.field_of_view = 55;
    	CarController.min_dist = 4.5f;
    	CarController.max_dist = 10f;
      CarController.camera_z_pos = -0.7f;
    }

    ChangePosers();
    MapController.GetCameraBorder();
  }

	public bool IsNeedShowGarageTutorial()
	{
		if(is_garage_tutorial_already_completed)
		{
			Main.DebugLog("is_garage_tutorial_already_completed");
			return false;
		}

		bool is_all_items_bought = true;
		bool is_available_buy_item = false;
		if(Car.CurrentAvailable() && Main.current_car_id == 0)
		{
			for (int i = 0; i < shop_items.Length; i++)
			{
				ShopItem item = shop_items[i];
				if(!item.is_decal)
				{
					int current_lvl = item.CurrentLvl();
					if(current_lvl > 0)
					{
						is_all_items_bought = false;
						is_garage_tutorial_already_completed = true;
						break;
					}
					else
					{
						if(GetCoins() >= item.PriceFinal(current_lvl))
						{
							is_available_buy_item = true;
						}
					}
				}
			}
		}

		return (is_all_items_bought && is_available_buy_item);
	}

	public void ShowGarageTutorial()
	{
		//turn on all available items for Buying
		foreach (ShopItem item in shop_items)
		{
			if(!item.is_decal)
			{
				int current_lvl = item.CurrentLvl();
				if(current_lvl == 0 && GetCoins() >= item.PriceFinal(current_lvl))
				{
					item.SetActiveByPosition(true);
				}
			}
		}

        SwitchUpgradesOrDecals(true, true);
		GarageBlockBG(true);
		w_garage_tutorial.Show(true);
	}

	public void GarageBlockBG(bool is_active)
	{
		garage_block_bg.SetActive(is_active);
	}

    void Update () 
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Escape();
        }

        if (Application.isEditor)
        {
            if(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.X))
            {
                Main.DELETE_KeyPlayerPrefs("co");
                Car.SetHP();
                Main.DebugLog("Delete coins");
            }

          	if (Input.GetKeyDown(KeyCode.C))
          	{
                cam_menu.enabled = !cam_menu.enabled;
          	}

          	if (Input.GetKeyDown(KeyCode.P))
          	{
          		Application.CaptureScreenshot("Screenshot_" + Screen.width + "x" + Screen.height + DateTime.Now.ToString("__yyyy-MM-dd-hh-mm-ss") + (cam_menu.enabled? string.Empty : "_no_gui") + ".png");
          	}

            if (Input.GetKeyDown(KeyCode.H))
            {
              Purchaser.I.BuyProductID("promo_pack4_4");
            }

        		if (Input.GetKeyDown(KeyCode.Z))
        		{
        			PlayerPrefs.DeleteKey("d8");
        		}

            if (Input.GetKeyDown(KeyCode.X))
            {
              w_special_pack_2.Show(false);
            }
          	
          	if (Input.GetKeyDown(KeyCode.F) && !CarController.is_gameover && !is_tutorial_paused)
          	{
          		if (Time.timeScale < 1)
          		{
          			ResumePause(false);
          		}
          		else
          		{
          			Pause(false);
          		}
          	}
        }

        if(Input.GetKeyDown(KeyCode.F))
        {
          	FullScreen();
        }

		if(last_screen_width != Screen.width || last_screen_height != Screen.height)
		{
			last_screen_height = Screen.height;
			last_screen_width = Screen.width;
			Invoke("ChangeScreenOrthographicSize", 0.1f);
		}

		if (WindowGUI.current == w_garage)
		{
		  ShopItemsLightAnimation();

			if (is_anim_arrow_car_prev)
			{
				float current_animation_time = Mathf.PingPong((Time.realtimeSinceStartup - Main.start_realtime) * 1.5f, 1f);
				if(button_hover_ren == arrow_car_prev_ren)
				{
					arrow_car_prev_ren.material.color = Color.Lerp(arrow_car_orig_color * hover_color_transp, arrow_car_anim_color * hover_color_transp, current_animation_time);
				}
				else
				{
					arrow_car_prev_ren.material.color = Color.Lerp(arrow_car_orig_color, arrow_car_anim_color, current_animation_time);
				}
			}
			else if (is_anim_arrow_car_next)
			{
				float current_animation_time = Mathf.PingPong((Time.realtimeSinceStartup - Main.start_realtime) * 1.5f, 1f);
				if(button_hover_ren == arrow_car_next_ren)
				{
					arrow_car_next_ren.material.color = Color.Lerp(arrow_car_orig_color * hover_color_transp, arrow_car_anim_color * hover_color_transp, current_animation_time);
				}
				else
				{
					arrow_car_next_ren.material.color = Color.Lerp(arrow_car_orig_color, arrow_car_anim_color, current_animation_time);
				}
			}

			if (is_available_car_buy)
			{
				float current_animation_time = Mathf.PingPong((Time.realtimeSinceStartup) * 1.5f, 1f);
				if(button_hover_ren == car_buy_renderer)
				{
					car_buy_renderer.material.color = Color.Lerp(Color.white * hover_color_transp_light, item_color_anim_2_without_transp * hover_color_transp_light, current_animation_time);
				}
				else
				{
					car_buy_renderer.material.color = Color.Lerp(Color.white, item_color_anim_2_without_transp, current_animation_time);
				}
			}
		}
        else if (WindowGUI.current == w_map)
        {
            //map loading animation
            if(BridgePHP.is_loading && Main.current_level != null)
            {
                if ((Main.current_level.is_playable_with_ghost && Main.current_level.current_points > 0) || Main.current_level.is_halloween)
                {
                    if(!replay_loading.gameObject.activeSelf)
                        replay_loading.gameObject.SetActive(true);
                    replay_loading.Rotate(Vector3.forward * -150f * Time.deltaTime);
                }
                else if (replay_loading.gameObject.activeSelf)
                {
                    replay_loading.gameObject.SetActive(false);
                }
            }
            else if (replay_loading.gameObject.activeSelf)
            {
                replay_loading.gameObject.SetActive(false);
            }

            //red text for "Please Login!" label
            if (  replay_hint_timer > 0 
                    && replay_hint_timer > Time.realtimeSinceStartup)
            {
                replay_title_textmesh.color = Color.Lerp(Color.white, shop_item_orange, Mathf.PingPong((replay_hint_timer - Time.realtimeSinceStartup) * 1.5f, 1f));
            }

        	//start button - animation only if mouse on current button
            if(Main.current_level != null && Main.current_level.is_playable_with_ghost && ReplayController.current_replay != null)
            {
                if (map_go_with_ghost_ren.material.color.a > 0.4f)
                {
                    float current_animation_time = Mathf.PingPong((Time.realtimeSinceStartup - Main.start_realtime) * 1.5f, 1f);
                    if(button_hover_ren == map_go_with_ghost_ren)
                    {
                    	map_go_with_ghost_ren.material.color = Color.Lerp(hover_color_transp, Color.grey * hover_color_transp, current_animation_time);
                    }
                    else
                    {
                    	map_go_with_ghost_ren.material.color = Color.Lerp(Color.white, Color.grey, current_animation_time);
                    }
                }
            }
        }
        else if (WindowGUI.current == w_complete)
        {
          if (BridgePHP.is_loading)
          {
            if(!rating_surv_loading.gameObject.activeSelf)
              rating_surv_loading.gameObject.SetActive(true);
            rating_surv_loading.Rotate(Vector3.forward * -150f * Time.deltaTime);
          }
          else if (rating_surv_loading.gameObject.activeSelf)
          {
              rating_surv_loading.gameObject.SetActive(false);
          }

          if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE)
          {
            CoinsRewardUpdate();
          }
        }
        else if (WindowGUI.current == w_donate)
        {
        	DonateCoinsTimer();
        }

		if (BridgePHP.I != null)
		{
			if (BridgePHP.is_loading)
		    {
				if(!BridgePHP.I.www_global_loading.gameObject.activeSelf)
				    BridgePHP.I.www_global_loading.gameObject.SetActive(true);
				BridgePHP.I.www_global_loading.Rotate(Vector3.forward * -150f * Time.deltaTime);
		    }
		    else if (BridgePHP.I.www_global_loading.gameObject.activeSelf)
		    {
				BridgePHP.I.www_global_loading.gameObject.SetActive(false);
		    }
		}

		//button upgrades
		if(is_garage)
		{
			float x = Mathf.Lerp(0.75f, 0.85f, Mathf.PingPong(Time.realtimeSinceStartup, 1f));
			donate_button_trans.localScale = new Vector3(x, x, 1f);
		}

        //joystick anim
        if (IsGamepadAvailable() && current_button != null)
        {
        	if (!(Main.current_level_clicks == 1 && WindowGUI.current == w_map))
        	{
				if (!current_button_ren)
					current_button_ren = current_button.GetComponent<Renderer>();

				if (current_button_ren)
	            	current_button_ren.material.color = Color.Lerp(joystick_color_2, joystick_color_1, Mathf.PingPong((Time.realtimeSinceStartup - joystick_start_realtime) * 2.0f, 1f));
        	}
        }

        if (Chartboost.isInitialized() && Chartboost.isImpressionVisible())
            return;

		//if block input is ON -> skip
		if (Main.isBlockInputThenLoadingLevel || block_screen_bg.activeSelf)
		    return;

    	if ((w_complete.gameObject.activeSelf || w_pause.gameObject.activeSelf || w_intro_1.gameObject.activeSelf || w_intro_2.gameObject.activeSelf
			|| (w_help.gameObject.activeSelf && !is_now_auto_tutorial) || w_save_fuel.gameObject.activeSelf || w_revive.gameObject.activeSelf)
		  || (is_garage && Time.time > butt_go_last_time_clicked))
        {
        	if (Main.isTouch)
        	{
          		if ((isNullClick && Input.touchCount > 0))
          		{
	                Touch myTouch = Input.GetTouch(0);
	                if (myTouch.phase == TouchPhase.Moved)
	                {
	                	if (last_collider != null && began_tap_pos != Vector2.zero && Vector2.Distance(began_tap_pos, myTouch.position) > 25f)
	                	{
	                		last_collider = null;
	                		began_tap_pos = Vector2.zero;
	                	}
	            
	                    return;
	                }

	                if(isNullClick && Physics.Raycast(cam_menu.ScreenPointToRay(myTouch.position), out hit, 40f, raycastLayers))
	                {
	                    if (myTouch.phase == TouchPhase.Began)
	                    {
	                    	last_collider = hit.collider;
	                    	began_tap_pos = myTouch.position;
	                    }
	                    else if (myTouch.phase == TouchPhase.Ended)
	                    {
	                    	if (last_collider == hit.collider)
	                    	{
	                    		last_collider = null;
	                    		PreClick(hit.collider.gameObject, true);
	                    	}
	                    }
	                }
	            }
        	}
        }
    }

    public static bool IsGamepadAvailable()
    {
      return Main.isJoystick;
    }

    private void PreClick(GameObject click_go, bool is_sound)
    {
        if(click_go.layer != 21) //is_dontWaitPerfRequests 
        {
            if (click_go.GetComponent<Renderer> () != null && click_go.GetComponent<Renderer> ().material.HasProperty ("_Color")) 
		    {
                last_gui = click_go.GetComponent<Renderer>();
                color_last = last_gui.material.color;
                last_gui.material.color = color_light;
            }

            if (is_sound && click_go != Screenshoter.I.take_photo_butt)
            SoundScript.PlaySound(SoundScript.Button);
            StartCoroutine(ClickButton(click_go, click_go.name));
        }
    }

	void CheckDisableButtonHovers()
	{
		if(button_hover_ren != null)
		{
			if(!button_hover_ignore)
			{
				button_hover_ren.material.color = button_hover_color;
			}
			button_hover_ren = null;
		}
	}

	private void SetDefaultButton(GameObject default_button)
	{
		if (default_button != null)
		if (default_button.activeInHierarchy)
		if (WindowGUI.current != w_map || (WindowGUI.current == w_map && Main.current_level == null))
        {
			DisableCurrentButton();
			JoystickSetNextButton(default_button);
		}
	}
    public void JoystickLoadBoxColliders(GameObject default_button)
    {
        bool is_re_choose_button = false;

		SetDefaultButton(default_button);
        if(last_button != null && WindowGUI.current == w_garage && WindowGUI.current_child == null)
        {
            JoystickSetNextButton(last_button);
        }

        GameObject current_window_panel = null;
        if(WindowGUI.current_child != null)
        {
          current_window_panel = WindowGUI.current_child.gameObject;
        }
        else if(WindowGUI.current != null)
        {
          current_window_panel = WindowGUI.current.gameObject;
        }

        if (current_window_panel != null)
        {
            BoxCollider[] all_colliders = current_window_panel.GetComponentsInChildren<BoxCollider>(true);
            window_buttons.Clear();

            for (int i = 0; i < all_colliders.Length; i++)
            {
            	GameObject go = all_colliders[i].gameObject;
            	if(go.layer != 21 && !window_buttons.Contains(go))
            	{
                    window_buttons.Add(go);
                }
            }

            #region Dynamic buttons
            if (WindowGUI.current_child == w_garage_tutorial)
			{
				int calc_buttons = 0;
				foreach (ShopItem item in shop_items)
				{
					if(!item.is_decal)
					{
						int current_lvl = item.CurrentLvl();
						if(current_lvl == 0 && GetCoins() >= item.PriceFinal(current_lvl) && !window_buttons.Contains(item.buy_button))
						{
							if (calc_buttons == 0)
							{
								JoystickSetNextButton(item.buy_button);
							}
							window_buttons.Add(item.buy_button);
							calc_buttons++;
						}
					}
				}
			}
			else if (WindowGUI.current == w_garage && (WindowGUI.current_child == null || (Main.isFPS && WindowGUI.current_child == w_donate)))
			{
                if(!window_buttons.Contains(donate_button))
				    window_buttons.Add(donate_button);
			}
            else if (WindowGUI.current == w_about)
            {
              for (int i = 0; i < window_buttons.Count; i++)
              {
                if (window_buttons[i].name == "about_main_logo")
                {
                  window_buttons.Remove(window_buttons[i]);
                }
              }
            }
			#endregion
        }
        
        foreach (GameObject btn in window_buttons)
        {
            if (btn == current_button && btn.activeInHierarchy)
            {
                is_re_choose_button = true;
            }
        }
        
        if (!is_re_choose_button)
        {
          DisableCurrentButton();
        }
    }

    void PreJoystickUse(float min_value_change_SWIPE_GEST_TOUCHS) //min_value = min amount of joystick axis to make choice
    {
        bool is_any_keyboard_event = false;
        float min_value_vert = min_value_change_SWIPE_GEST_TOUCHS * 0.6f;

        if (Mathf.Abs(touchpad_delta_final.x) > min_value_change_SWIPE_GEST_TOUCHS)
        {
            is_any_keyboard_event = true;
        }
        if (Mathf.Abs(touchpad_delta_final.y) > min_value_vert)
        {
            is_any_keyboard_event = true;
        }

        if (is_any_keyboard_event)
        {
			//if map and selecting planet or level
			if (WindowGUI.current == w_map && Main.current_level_clicks == 1)
			{
				if (touchpad_delta_final.y > min_value_vert) //if pressed <^>
                {
                    if (current_button != levels_JOYSTICK[0].point_ren.gameObject)
                    JoystickSetNextButton(levels_JOYSTICK[0].point_ren.gameObject);
                }
                else if (touchpad_delta_final.y < -min_value_vert) //if pressed <_v_>
                {
                    int go_to_index = 0;
                    for (int i = 0; i < levels_JOYSTICK.Length; i++) 
                    {
                        if (levels_JOYSTICK[i].gameObject.activeInHierarchy)
                        {
                            go_to_index = i;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (levels_JOYSTICK[go_to_index].gameObject.activeInHierarchy)
                    if (current_button != levels_JOYSTICK[go_to_index].point_ren.gameObject)
                    JoystickSetNextButton(levels_JOYSTICK[go_to_index].point_ren.gameObject);
                }
                else if (touchpad_delta_final.x > min_value_change_SWIPE_GEST_TOUCHS) //if pressed <_->
                {
                    for (int i = 0; i < levels_JOYSTICK.Length; i++)
                    {
                        if (Main.current_level == levels_JOYSTICK[i])
                        {
                            if (i < levels_JOYSTICK.Length - 1)
                                if(levels_JOYSTICK[i + 1].gameObject.activeInHierarchy)
                                {
                                    JoystickSetNextButton(levels_JOYSTICK[i + 1].point_ren.gameObject);
                                    break;
                                }
                        }
                    } 
                }
                else if (touchpad_delta_final.x < -min_value_change_SWIPE_GEST_TOUCHS) //if pressed <-_>
                {
                    for (int i = 0; i < levels_JOYSTICK.Length; i++)
                    {
                        if (Main.current_level == levels_JOYSTICK[i])
                        {
                            if (i > 0)
                                if(levels_JOYSTICK[i - 1].gameObject.activeInHierarchy)
                                {
                                    JoystickSetNextButton(levels_JOYSTICK[i - 1].point_ren.gameObject);
                                    break;
                                }
                        }
                    } 
                }
			}
			else
			{
				JoystickUse(touchpad_delta_final.normalized);
			}
            
            touchpad_delta_final = Vector2.zero;
        }
    }

    void JoystickUse(Vector3 dir)
    {
      GameObject new_button_by_joystick = null; //public button for next step, if this exist
      Vector3 pos_joystick = current_button == null ? w_background.transform.position : current_button.transform.position;

      float maxScore = Mathf.NegativeInfinity;
      foreach (var button in window_buttons)
      {
          if(button == null)
          {
              continue;
          }
          if (button == current_button)
          {
              continue;
          }
          if(!button.activeInHierarchy)
          {
            continue;
          }

          Collider button_collider = button.GetComponent<Collider>();
          if (button_collider == null || !button_collider.enabled)
          {
              continue;
          }

          if (WindowGUI.current == w_map && Main.current_level_clicks == 2 && button.name == "lvl_1")
          {
              continue;
          }

          Vector3 closestPoint = button.transform.position;

          Collider c = button.GetComponent<Collider>();
          if (c != null)
            closestPoint = c.bounds.ClosestPoint(pos_joystick);

          Vector3 selectionVector = closestPoint - pos_joystick;
          
          float score = Vector3.Dot(dir, selectionVector);
  
          if (score <= 0)
          {
              continue;
          }

          score /= selectionVector.sqrMagnitude;
   
          if (score > maxScore)
          {
              maxScore = score;
              new_button_by_joystick = button;
          }
      }

    	JoystickSetNextButton(new_button_by_joystick);
        is_but_alredy_selected = true;
    }

	public void JoystickSetNextButton(GameObject next_button)
	{
		if (next_button != null)
		{
			DisableCurrentButton();

	    	Renderer set_ren = next_button.GetComponent<Renderer>();
			if (set_ren != null)
			{
			    joystick_color_1 = set_ren.material.color;
                joystick_color_1.a = joystick_color_2.a = set_ren.material.color.a;
			}

			if(WindowGUI.current != w_garage)
			{
				joystick_start_realtime = Time.realtimeSinceStartup;
				last_button = null;
			}
			else
			{
				if (window_buttons.Contains(next_button))
				{
					last_button = next_button;
				}
			}

	    	current_button = next_button;

	    	#region Level 1 detect
	    	if (next_button.name == "lvl_1")
	    	{
	    		Collider lvl_1_collider = current_button.GetComponent<Collider>();
	    		if (current_button.activeInHierarchy && lvl_1_collider != null && lvl_1_collider.enabled)
                {
	    			PreClick(current_button, false); //open level_panel
	    		}
	    	}
	    	#endregion
	    }
    }

    public void DisableCurrentButton()
    {
        if (current_button != null)
        {
            if (current_button_ren != null)
            {
                current_button_ren.material.color = joystick_color_1;
                current_button_ren = null;
            }

            current_button = null;
        }
    }
    
    public void RespawnCar()
    {
        Destroy(Main.instance_car);
        if (Main.instance_projector != null)
          Destroy(Main.instance_projector.gameObject); 
        
        //Is tutor_lvl (id = 0) or LVL_1 ID = 0
        //or first time came in garage.
        if ((Main.current_level != null && Main.current_level.id == 0)  
          || (levels[0].GetCurrentPoints() == 0 && !is_all_avaiable))
        {
          Main.current_car_id = 9;
        }
        else if (Main.current_car_id == 9)
        {
          Main.current_car_id = 0;
        }
        else
        {
          Car.SetLastCarID(Main.current_car_id);
        }
        
        Main.instance_car = Instantiate(Car.Current.prefab) as GameObject;
        if (!is_garage && CarController.is_play_with_ghost)
        {
            Instantiate(Main.instance_car, Main.instance_car.transform.position - new Vector3(0, 0, 10f), Main.instance_car.transform.rotation);
        }
        	
        //title car name
        car_label.text = Car.Current.name;
    }

	void CarNext()
	{
		if (WindowGUI.current != w_garage || WindowGUI.current_child != null)
		{
			return;
		}
		int main_cars_count = Main.I.cars.Length;
        
        if(Main.current_car_id < main_cars_count - 1 - 1)
        {
            if (Input.GetKey(KeyCode.LeftShift))
            {
              Main.current_car_id = Main.I.cars.Length - 1 - 1; //delorian
            }
            else
            {
              Main.current_car_id++;
            }
            RefreshGarage();
        }
    }

    void CarPrev()
    {
		if (WindowGUI.current != w_garage || WindowGUI.current_child != null)
		{
			return;
		}

    	if(Main.current_car_id > 0)
        {
        	Main.current_car_id--;
        	RefreshGarage();
        }
    }

    public void RefreshGarage()
  	{
  		int main_cars_count = Main.I.cars.Length;
  		if(arrow_car_prev != null)
			arrow_car_prev.SetActive(Main.current_car_id != 0);

		if(arrow_car_next != null)
			arrow_car_next.SetActive(Main.current_car_id < main_cars_count - 1 - 1);

		if(Main.current_car_id == 0)
		{
			arrow_car_prev.SetActive(false);
		}
		else
		{
			arrow_car_prev.SetActive(true);
		}

		Main.DebugLog("RefreshGarage. is_play_with_ghost: " + CarController.is_play_with_ghost);
		is_anim_arrow_car_prev = is_anim_arrow_car_next = false;

		arrow_car_prev_ren.material.color = arrow_car_orig_color;
		arrow_car_next_ren.material.color = arrow_car_orig_color;

		Main.start_realtime = Time.realtimeSinceStartup;

		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE)
    		car_take_photo_garage.SetActive(Car.CurrentAvailable());
    	else
    		car_take_photo_garage.SetActive(false);

    	capture_video.SetActive(false);

        if (!Car.CurrentAvailable())
        {
			bool is_uncomplete_lvl_with_our_car = false;
			foreach (Level level in levels) 
			{
				if(level.id == Main.current_car_id)
				{
					if (level.GetCurrentPoints() > 0)
					{
						is_uncomplete_lvl_with_our_car = true;
					}
				}
			}

			if(is_uncomplete_lvl_with_our_car)
		    {
				car_locked_block.SetActive(true);
				car_buy.SetActive(true);
				car_locked_label.gameObject.SetActive(false);
				car_create_price.text = Car.Current.price.ToString();
				upgrades_panel_main.SetActive(false);
				SetStatusButtonGO(butt_go, false);
				TextCentering text_centering = car_create_price.GetComponent<TextCentering>();
				if(text_centering != null)
				{
					text_centering.Centering();
				}

				if (GetCoins() < Car.Current.price)
		        {
					is_anim_arrow_car_prev = true;
					is_available_car_buy = false;
					car_buy_renderer.material.color = Color.white;
		        }
		        else
		        {
					is_available_car_buy = true;
		        }

				if (IsGamepadAvailable() && current_button == null)
				{
				    JoystickSetNextButton(car_buy_renderer.gameObject);
				}
      		}
      		else
      		{
				car_locked_block.SetActive(true);
				car_buy.SetActive(false);
				string lock_text = Translate.I.DoTranslate("LOCK_CAR_TEXT");
				lock_text = lock_text.Replace("[x]", Main.current_car_id.ToString());
				car_locked_label.text = lock_text;
				car_locked_label.gameObject.SetActive(true);
				upgrades_panel_main.SetActive(false);
				SetStatusButtonGO(butt_go, false);

				if (IsGamepadAvailable() && current_button == null)
				{
				    JoystickSetNextButton(car_buy_renderer.gameObject);
				}
			}
        }
        else if ((CarController.is_play_with_ghost && Main.current_level != null && Main.current_car_id != (Main.current_level.id - 1))
        			|| (Main.current_level != null && Main.current_level.is_random_lvl && (!Main.current_level.is_random_lvl_test) && Main.current_car_id != Main.current_level.GetRandomCar())
        			|| (Main.current_level != null && Main.current_level.is_extreme && Main.current_car_id != Main.current_level.id - 13)
        			|| (Main.current_level != null && Main.current_level.is_halloween && Main.current_car_id != Main.current_level.id - 21)
					|| (Main.current_level != null && Main.current_level.is_transport && Main.current_car_id != 2))
        {
			car_locked_block.SetActive(true);
			car_buy.SetActive(false);
			car_locked_label.text = Translate.I.DoTranslate("LOCK_CAR_IN_THIS_MODE");
			car_locked_label.gameObject.SetActive(true);
			upgrades_panel_main.SetActive(true);
			SetStatusButtonGO(butt_go, false);
        }
        else
        {
			car_locked_block.SetActive(false);
			upgrades_panel_main.SetActive(true);
			SetStatusButtonGO(butt_go, true);
            if (IsGamepadAvailable())
            {
                if (current_button == null || (current_button != null && !current_button.activeInHierarchy))
                {
                    JoystickSetNextButton(butt_go);
                }
            }
        }

		if (Main.current_level != null && Main.current_level.id > 0 && Main.current_level.id - 1 < Main.I.cars.Length
            && Main.current_car_id != Main.current_level.id - 1
            && !Car.CurrentAvailable(Main.current_level.id - 1) 
            && GetCoins() >= Main.I.cars[Main.current_level.id - 1].price
            && !Main.current_level.is_survive) 
        {
        	if (Main.current_car_id > (Main.current_level.id - 1))
        	{
        		is_anim_arrow_car_prev = true;
        	}
        	else
        	{
        		is_anim_arrow_car_next = true;
        	}
        }
        
      	RespawnCar();
      	RefreshCoins();
        
        int last_hp = Car.Current.last_hp;
        int current_hp = Car.GetHP();
        
        if (last_hp != 0 && current_hp < last_hp && !is_now_animating_hp)
        {
          DrawHP(last_hp);
          StartCoroutine(AnimateHP(last_hp, current_hp, Main.current_car_id));
        }
        else
        {
          DrawHP(current_hp);
        }

        PlayerPrefs.Save();
    }

    void DrawHP(int _hp, int max_hp = 100)
    {
       	float _hp_float = Mathf.Clamp(_hp/100f, 0f, 1f);

        Vector3 hp_scale = car_hp_progress.localScale;
        hp_scale.x = _hp_float * car_hp_progress_scale;
        car_hp_progress.localScale = hp_scale;

        if (BridgePHP.sn == SN_PLATFORM.PC_STEAM)
        {
          car_hp_block.SetActive(false);
        }
        else
        {
          Color hp_color = Color.Lerp(Color.red, hp_green_color_old, _hp_float);
          car_hp_value.text = _hp + "%";
          car_hp_progress.GetComponent<Renderer>().material.color = car_hp_value.GetComponent<Renderer>().material.color = hp_color;
        }
    }

	IEnumerator AnimateHP(int last_hp, int current_hp, int car_id)
	{
		is_now_animating_hp = true;
		yield return new WaitForSeconds(0.5f);
		float _time = 0f;
		while (_time < 1.1f) 
		{
			if (car_id != Main.current_car_id)
			{
				break;
			}

	  		int _hp = (int)Mathf.Lerp(last_hp, current_hp, _time);
      		DrawHP(_hp);
			_time += Time.deltaTime * 1f;
			yield return null;
		}
		
          Main.I.cars[car_id].last_hp = current_hp;
		is_now_animating_hp = false;
	}

    public void SetStatusButtonGO(GameObject go, bool is_active)
    {
        go.GetComponent<Collider>().enabled = is_active;
        bool is_need_attention = false;

        if (go == butt_go)
        {
          if (Fuel.GetGlobalFuel() <= 0 && is_active)
          {
            is_need_attention = true;
          }
        }

        if(is_active && !is_need_attention)
        {
          go.GetComponent<Renderer>().material.color = Color.white;
        }
        else
        {
          go.GetComponent<Renderer>().material.color = inactive_color;
        }

        is_go_after_attention = false;
        butt_go_attention.SetActive(false);
    }

    public void SetStatusButtonGHOST(bool is_active)
	{
    	if (is_active)
    	{
    		map_go_with_ghost_ren.material.color = Color.white;
	    	Main.start_realtime = Time.realtimeSinceStartup; //restart timer for animation
	    }
	    else
	    {
        	map_go_with_ghost_ren.material.color = inactive_color;
        }
    }

    private void DonateShow(GameObject button_go)
	{
		if (WindowGUI.current == w_map)
		{
			w_donate.back_window = WindowGUI.current;
		}
		else
		{
			w_donate.back_window = w_garage;
		}

        if (BridgePHP.sn == SN_PLATFORM.IFREE)
		{
    		w_donate.Show(false);
		}
		else
        {
    		if (Purchaser.I != null)
			{
				Purchaser.I.InitializePurchasing();
				DonateCoinsRewardCheckButton(true);
    			w_donate.Show(false);
    			if(!Main.isLogs)
    			{
    				Main.AnalyticsDonateButtonClick();
    			}
    		}
        }				
	}

    public void DonateStart(GameObject donate_go)
    {
		DonateItem item = donate_go.GetComponent<DonateItem>();
		
		if (Purchaser.I != null && item != null)
		{
            Purchaser.I.BuyProductID(item.id);
		}
        else
        {
			Main.DebugLogError("Purchaser.I is not Init!");
        }
    }

	public void CheckDonateItems()
    {
	  	if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
		{
			if(Main.HAS_KeyPlayersPrefs("dis_adv") && Main.GET_SecurePlayersPrefs("dis_adv", 0) == dis_adv_key_value)
			{
				is_adv_show_interstitial = false;
			}
			else
			{
				is_adv_show_interstitial = true;
			}
		}
		else
		{
			is_adv_show_interstitial = true;
		}
		Main.DebugLog("is_adv_show_interstitial: " + is_adv_show_interstitial);

      	//START ALL ITEMS
      	for (int i = 0; i < donate_items.Length; i++)
      	{
			donate_items[i].gameObject.SetActive(false);
	  	}
        
		DonateItem[] temp_arr = new DonateItem[donate_items_ios.Length + donate_items_android_additional.Length];
	    Array.Copy(donate_items_ios, temp_arr, donate_items_ios.Length);
	    Array.Copy(donate_items_android_additional, 0, temp_arr, donate_items_ios.Length, donate_items_android_additional.Length);
	    donate_items = temp_arr;

		foreach (DonateItem item in donate_items)
		{
			if ((item.name == "d1" && item.id == "donate_pack_1") || item.id == "donate_pack_2")
			{
				item.gameObject.SetActive(false);
			}
			else
			{
				item.gameObject.SetActive(true);
			}	
		}

      	foreach (GameObject remove_ads_level in donate_remove_ads_levels)
      	{
      		remove_ads_level.SetActive(false);
      	}

      	bool is_some_done = false;
      	for (int i = 1; i < donate_items.Length; i++)
      	{
        	bool is_donated = Main.GET_SecurePlayersPrefs(donate_items[i].gameObject.name, 0) == 1;
        	if (is_donated)
        	{
            	is_some_done = true;
		        donate_items[i].DisableItem();
				switch (donate_items[i].id)
				{
				  case "donate_pack_2":
				    DisableAdv();
				  break;

				  case "donate_pack_3":
				    DisableAdv();
				  is_coins_doubler = true;
				  //all allowable options as active bonuses
				  foreach (DonateItem _item in donate_items)
				  {
				    if (_item.id == "donate_pack_2")
				      _item.DisableItem();
				  }
				  break;

				  case "donate_pack_4":
				    DisableAdv();
				  is_coins_doubler = true;
				  Fuel.is_unlimit = true;
				  if (Fuel.I != null)
				  {
				    Fuel.I.IncreaseFuel(99);
				    if (MyNotifications.is_active == 1)
				      MyNotifications.PushLocalDelete("fuel", 3, true);
				    Fuel.I.FuelDisable();
				  }

				  //all allowable options as active bonuses
				  foreach (DonateItem _item in donate_items)
				  {
				    if (_item.id == "donate_pack_2" || _item.id == "donate_pack_3" || _item.id == "donate_pack_9")
				      _item.DisableItem();
				  }
				  break;
				  case "donate_pack_7":
				  case "donate_pack_8":
					DisableAdv();

					//all allowable options as active bonuses
					foreach (DonateItem _item in donate_items)
					{
						if (_item.id == "donate_pack_2")
						_item.DisableItem();
					}

				  	if (donate_items[i].id == "donate_pack_8")
				  	{
						is_magnet_pumpkins = true;
					}
					break;
			  	}
        	}
      	}

      	if (donate_bottom_thanks_label != null && donate_bottom_adv_label != null)
		{
			if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
			{
	      		donate_bottom_thanks_label.SetActive(false);
      			donate_bottom_adv_label.SetActive(true);
			}
			else
			{
      			donate_bottom_thanks_label.SetActive(is_some_done);
      			donate_bottom_adv_label.SetActive(false);
			}
		}
    }

    public void DisableAdv()
    {
		is_adv_show_interstitial = false;
		if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
		{
			Main.SET_SecurePlayersPrefs("dis_adv", dis_adv_key_value);
		}
    }

    public void OnBalanceChangedVK()
    {
      BridgePHP.I.StartUser(WWW_MODE.REFRESH_PROFILE);
    }

    public void DonateFinishVK(int donate_id)
    {
      switch (donate_id)
	    {
		    case 1:
			    AddCoins(1000, "Purchase", null);
			    Main.DebugLog("ProcessPurchase: SUCCESS. Product: 1000");
			    break;

		    case 5:
		      AddCoins(5000, "Purchase", null);
		      Main.DebugLog("ProcessPurchase: SUCCESS. Product: 5000");
		      break;

		    case 2:
			    Main.SET_SecurePlayersPrefs("d2", 1);
			    Main.DebugLog("ProcessPurchase: SUCCESS. Product: Remove Ads");
			    CheckDonateItems();
		  		break;

		  	case 3:
			    Main.SET_SecurePlayersPrefs("d3", 1);
			    Main.DebugLog("ProcessPurchase: SUCCESS. Product: Coins Doubler + Remove Ads");
			    CheckDonateItems();
			    break;

		   	case 4:
			    Main.SET_SecurePlayersPrefs("d4", 1);
			    Main.DebugLog("ProcessPurchase: SUCCESS. Product: Remove Fuel + Coins Doubler + Remove Ads");
			    CheckDonateItems();
			    break;
	    }
    }

    public int MaxCoins()
    {
      return 99999;
    }

    public static int GetCoins()
    {
      int coins_plus = 0, coins_minus = 0; int coins = 0;

		string analytics_state = Main.analytics_log_state;
		Main.analytics_log_state = string.Empty;

        if (Main.HAS_KeyPlayersPrefs("co"))
        {       
            coins = Main.GET_SecurePlayersPrefs("co", 0);
		}
		else if (BridgePHP.sn == SN_PLATFORM.PC_STEAM)
		{
			coins = 0;
		}
		else
        {
			coins = 0;
        }

        //Append plus
        if (Main.HAS_KeyPlayersPrefs("c_plus"))
        {
      		coins_plus = Main.GET_SecurePlayersPrefs("c_plus", 0);
      	}

      	//Reduce minus
      	if (Main.HAS_KeyPlayersPrefs("c_minus"))
      	{
      		coins_minus = Main.GET_SecurePlayersPrefs("c_minus", 0);
      	}

    	Main.analytics_log_state = analytics_state;
      	return (coins + coins_plus - coins_minus);
    }

    public void AddCoins(int value, string item_type, string item_id)
    {
    	if (item_type != null && item_id != null)
    	{
			Main.AnalyticsAddCoins(value, item_type, item_id);
		}

		//SET ADD/ CREATE
		int new_value = Mathf.Clamp(GetCoins() + value, 0, MaxCoins());
		Main.SET_SecurePlayersPrefs("co", new_value);

		//REFRESH LABEL
		if (is_garage)
		{
			coins_label.Anim();
			RefreshGarage();
		}
    }

    public void DecreaseCoins(int value, string item_type, string item_id, bool is_refresh_coins = true)
    {
		Main.AnalyticsDecreaseCoins(value, item_type, item_id);
		
		//SET ADD/ CREATE
		int new_value = Mathf.Clamp(GetCoins() - value, 0, MaxCoins());
		Main.SET_SecurePlayersPrefs("co", new_value);

		coins_additional_label.Anim(value);

		if (is_refresh_coins)
		{
			RefreshCoins();
		}
    }

    private void RewardsInitOnStart()
    {
      upgrade_rewarded_car_id = Car.GetLastCarBoughtID();
      coins_rewarded_button_collider = coins_rewarded_button.GetComponent<Collider>();
      donate_coins_rewarded_collider = donate_coins_rewarded.GetComponent<Collider>();

      try
      {
        coins_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("reward_time", DateTime.MinValue.ToString()));
        donate_coins_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("donate_reward_time", DateTime.MinValue.ToString()));
        revive_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("revive_reward", DateTime.MinValue.ToString()));
        upgrade_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("upgrade_reward", DateTime.MinValue.ToString()));
      }
      catch
      {
        Main.DebugLogError("Problems with RewardsInitOnStart");
      }
    }

    private void CoinsRewardUpdate()
    {
      TimeSpan t = coins_rewarded_next_time - DateTime.Now;

      if (t.TotalSeconds >= 0)
      {
        if (coins_rewarded_button_collider != null)
        {
          if (t.TotalSeconds < 1)
          {
            if (!coins_rewarded_button_collider.enabled)
            {
              CoinsRewardSetLabel();
              CoinsRewardButtonVisibility(true);
              is_already_use_rewarded = false;
            }
          }
          else
          {
            coins_rewarded_label.text = string.Format("{0}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);

            if (coins_rewarded_button_collider.enabled)
            {
              CoinsRewardButtonVisibility(false);
            }
          }
        }
      }
      else if (coins_rewarded_button_collider != null)
      {
        if (!coins_rewarded_button_collider.enabled)
        {
          CoinsRewardButtonVisibility(true);
        }
      }
    }

    public void CoinsRewardSetLabel()
    {
      coins_rewarded_label.text = "+" + coins_rewarded + " " + Translate.I.DoTranslate("TO_REWARD");
    }
    public void CoinsReward()
    {
        if (!is_already_use_rewarded)
        {
			is_already_use_rewarded = true;
			coins_rewarded_next_time = DateTime.Now.AddHours(1   );

			Main.SET_NormalPlayersPrefsString("reward_time", coins_rewarded_next_time.ToString());
			
			CoinsRewardButtonVisibility(false);	
			
			complete_coins_label.text += "+" + coins_rewarded;
			AddCoins(coins_rewarded, "Commercial", "CommercialShown");
			SoundScript.PlaySound(SoundScript.Buy);
      	}
    }

	public void DonateCoinsReward()
	{
	    donate_coins_rewarded_next_time = DateTime.Now.AddHours(6);
		Main.SET_NormalPlayersPrefsString("donate_reward_time", donate_coins_rewarded_next_time.ToString());
		DonateCoinsRewardCheckButton(true);	
		AddCoins(250, "Commercial", "CommercialShown");
		SoundScript.PlaySound(SoundScript.Buy);
	}

	private void DonateCoinsTimer()
	{
		TimeSpan t = donate_coins_rewarded_next_time - DateTime.Now;
		if (t.TotalSeconds >= 0)
		{
			donate_coins_rewarded_timer.text = string.Format("{0}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
		}
		else if (donate_coins_rewarded_collider != null)
		{
        if (!donate_coins_rewarded_collider.enabled)
        {
          DonateCoinsRewardCheckButton(true);
        }
		}
	}

    public void FuelReward()
    {
      Main.SET_NormalPlayersPrefsString("fuel_reward", DateTime.Now.AddHours(1).ToString());
      Fuel.I.IncreaseFuel();
      if (w_fuel_low.gameObject.activeSelf)
        GoToBackWindow();
      rewarded_fuel.SetActive(false);
    }

    public bool ReviveCooldown()
    {
      return (revive_rewarded_next_time - DateTime.Now).TotalMinutes < 0 || Application.isEditor;
    }
    public void ReviveSetTime()
    {
      revive_rewarded_next_time = DateTime.Now.AddHours(1);
      Main.SET_NormalPlayersPrefsString("revive_reward", revive_rewarded_next_time.ToString());
    }

    public void ReviveCancel()
    {
      if (CarController.I != null)
      {
        w_revive.Hide();
        CarController.I.FinishVoid();
      }
    }

    private bool UpgradeRewardedCooldown()
    {
      return (upgrade_rewarded_next_time - DateTime.Now).TotalMinutes < 0 || Application.isEditor;
    }
    public void UpgradeReward()
    {
      upgrade_rewarded_next_time = DateTime.Now.AddHours(8);
      Main.SET_NormalPlayersPrefsString("upgrade_reward", upgrade_rewarded_next_time.ToString());
      BuyItem(true);
    }

    private void ResetUpgradeRewardedItem(bool reset_init)
    {
      upgrade_rewarded_item = null;
      PlayerPrefs.DeleteKey("rewarded_item_id");

      if (reset_init)
      {
        is_init_upgrade_rewarded = false;
      }
    }

    public void SetUpgradeRewardedItem()
    {
      if (is_init_upgrade_rewarded || !UpgradeRewardedCooldown() 
          || !adv_contoller.IsRewardAvailable())
      {
        return;
      }
      
      Main.DebugLog("SetUpgradeRewardedItem. Current_car: " + upgrade_rewarded_car_id);

      if (upgrade_rewarded_car_id >= 0)
      {
        is_init_upgrade_rewarded = true;
        
        int rewarded_item_id = Main.GET_SecurePlayersPrefs("rewarded_item_id", 0);

        if (rewarded_item_id == 0)
        {
          List<int> is_items_without_decal = new List<int>();
          for (int i = 0; i < shop_items.Length; i++)
          {
            string but_name = shop_items[i].buy_button.name;
            if (but_name == "gun" || but_name == "nit" || but_name == "wh")
            {
                int lvl_current = shop_items[i].CurrentLvl(upgrade_rewarded_car_id);
                if (lvl_current == 0)
                {
                  is_items_without_decal.Add(i);
                }
            }
          }

          if (is_items_without_decal.Count > 0)
          {
            System.Random rnd = new System.Random();
            int random_rewarded_index = rnd.Next(is_items_without_decal.Count);
            rewarded_item_id = is_items_without_decal[random_rewarded_index];
            upgrade_rewarded_item = shop_items[rewarded_item_id];

            Main.SET_SecurePlayersPrefs("rewarded_item_id", rewarded_item_id);
          }
        }
        else if (rewarded_item_id >= 0 && rewarded_item_id < shop_items.Length)
        {
          upgrade_rewarded_item = shop_items[rewarded_item_id];
        }
        else
        {
          upgrade_rewarded_item = null;
        }

        Main.DebugLog("Final Rewarded Item: " + (upgrade_rewarded_item != null ? upgrade_rewarded_item.buy_button.name : "NULL"));
      }
    }

    private void FuelRewardCheckButton()
	{
        bool is_fuel_supply_available = false;
        if (adv_contoller.IsRewardAvailable())
        {
            TimeSpan t = DateTime.Parse(PlayerPrefs.GetString("fuel_reward", DateTime.MinValue.ToString())) - DateTime.Now;
            if (t.TotalMinutes < 0)
            {
                is_fuel_supply_available = true;
            }
        }
        rewarded_fuel.SetActive(is_fuel_supply_available);
        Vector3 pos = donate_button_fuel_low.localPosition;
        pos.x = is_fuel_supply_available ? 2.06f : 0f;
        donate_button_fuel_low.localPosition = pos;
    }

    public void CoinsRewardButtonVisibility(bool is_active)
    {
      Color new_color = Color.white;
      if(!is_active)
      {
        new_color = Color.grey;
      }
      coins_rewarded_button.GetComponent<Renderer>().material.color = new_color;
      coins_rewarded_label.color = new_color;
      coins_rewarded_button_collider.enabled = is_active;
    }

	public void DonateCoinsRewardCheckButton(bool is_full_check)
	{
		bool is_label_visible = false;

		if (is_full_check)
		{
			donate_coins_rewarded.SetActive(false);
			donate_coins_rewarded_timer.gameObject.SetActive(false);
		}

		bool is_button_visible = false;
		TimeSpan t = donate_coins_rewarded_next_time - DateTime.Now;
		if (t.TotalMinutes < 0)
		{
			if (adv_contoller.IsRewardAvailable())
			{
				is_label_visible = true;
			}
		}
		else
		{
			is_button_visible = true;
		}

		if (is_full_check)
		{
			Color new_color = Color.white;
			if(!is_label_visible)
			{
				new_color = Color.grey;
			}

			donate_coins_rewarded.SetActive(is_label_visible || is_button_visible);
			donate_coins_rewarded.GetComponent<Renderer>().material.color = new_color;
			donate_coins_rewarded_collider.enabled = is_label_visible;
			donate_coins_rewarded_timer.gameObject.SetActive(is_button_visible);
		}

		//donate button notification
		donate_button_attention.SetActive(is_label_visible);
		if (is_full_check)
		{
		    donate_coins_rewarded_attention.SetActive(is_label_visible);
		}
	}

    public void RefreshCoins()
    {    
	    coins_label.tm.text = GetCoins().ToString();
	    TextCentering text_centering = coins_label.GetComponent<TextCentering>();
	    if (text_centering != null)
	    {
	        text_centering.Centering();
	    }

		if (WindowGUI.current == w_garage)
		{
		    RefreshShopItems();
		}        
    }

	public void RefreshShopItems()
	{
		Main.start_realtime = Time.realtimeSinceStartup; //restart timer for animation

		if (WindowGUI.current == w_garage)
		{
		    SetUpgradeRewardedItem();
		}

		foreach (ShopItem item in shop_items)
		{
			int i_lvl = item.CurrentLvl();
			item.UpdateProgressBarAndPrice(i_lvl);
		}

        Main.DebugLog("RefreshShopItems");

		if (WindowGUI.current == w_garage && IsNeedShowGarageTutorial())
		{
			ShowGarageTutorial();
		}
	}

	void ShopItemsLightAnimation()
	{
		foreach (ShopItem item in shop_items)
		{
            if (item.is_need_color_animation)
			{
				if (!IsGamepadAvailable())
				{
					//light
					float current_animation_time = Mathf.PingPong(Time.realtimeSinceStartup - Main.start_realtime, 1f);
	                if (button_hover_ren == item.ren)
					{
						item.ren.material.color = Color.Lerp(Color.white * hover_color_transp, item_color_anim_3 * hover_color_transp, current_animation_time);
					}
					else
					{
						item.ren.material.color = Color.Lerp(Color.white, item_color_anim_3, current_animation_time);
					}
				}
				else
				{
					item.ren.material.color = Color.white;
				}
			}
		}
	}

	public void UpdateMap()
	{
		foreach (Level level in levels)
		{
		    if (level == Main.current_level)
		    {
        		if (!IsGamepadAvailable() || (IsGamepadAvailable() && Main.current_level_clicks == 2))
		        {
		            UpdateMapPanel(level);
		        }
		    }

			level.UpdateParams();

			if (level.id == 3)
			{
				if(BridgePHP.sn == SN_PLATFORM.IFREE || BridgePHP.sn == SN_PLATFORM.PC_INTEL)
				{
					if (!is_unlock_full_game && level.gameObject.activeSelf && level.cursor_trans.gameObject.activeSelf)
					{
						map_3lvl_locked.SetActive(true);
						continue;
					}
				}
				map_3lvl_locked.SetActive(false);
			}
		}
        
        Main.DebugLog("UpdateMap");
        grand_total_points_label.text = Level.GrandTotalPoints().ToString();
    }

    public void UpdateMapPanel(Level lvl)
    {
		lvl_name.text = lvl.GetLevelName();
        lvl_points.text = lvl.GetCurrentPoints().ToString();

        //level time
        if (lvl.is_playable_with_ghost)
        {
        	lvl_time_icon.SetActive(true);
			int lvl_time_total_sec = Main.current_level.GetRaceTime();
			lvl_time.text = lvl_time_total_sec == 0 ? "---" : string.Format("{0}:{1:00.00}", ((int)(lvl_time_total_sec / 100f) / 60), (lvl_time_total_sec / 100f) % 60);
        }
        else
        {
        	lvl_time_icon.SetActive(false);
        	lvl_time.text = string.Empty;
        }

        //random lvl
        random_lvl_block.SetActive(lvl.is_random_lvl);
		endless_lvl_block.SetActive(lvl.is_survive);
		tutorial_or_extreme_lvl_block.SetActive(lvl.id == 0 || lvl.is_extreme);
        halloween_lvl_block.SetActive(lvl.is_halloween);
        rating_halloween_title.SetActive(lvl.is_halloween && BridgePHP.sn != SN_PLATFORM.WEBGL_PORTALS && BridgePHP.sn != SN_PLATFORM.PC_STEAM);
        transport_lvl_block.SetActive(lvl.is_transport);

        if (lvl.id >= 0 && lvl.id <= 8)
        {
          lvl_points_icon.SetActive(true);
          lvl_points_small.gameObject.SetActive(false);
        }
        else
        {
          lvl_points_small.text = Translate.I.DoTranslate("RATING_SCORES") + ": " + lvl.GetCurrentPoints();
          lvl_points_icon.SetActive(false);
          lvl_points_small.gameObject.SetActive(!lvl.is_survive);
        }

        if (lvl.is_random_lvl)
        {
        	random_lvl_car_label.text = Main.I.cars[lvl.GetRandomCar()].name;
        	random_lvl_setting_label.text = Translate.I.DoTranslate("LEVEL") + ": " + Translate.I.DoTranslate(((LvlSetting)lvl.GetRandomSetting()).ToString());
            Main.SetText(random_lvl_mode_desc, Translate.I.DoTranslate("RANDOM_DESC"), 5f);
        }
        else if (lvl.is_survive)
        {
        	endless_lvl_distance_label.text = lvl.GetDistance() + " " + Translate.I.DoTranslate("METR") + ".";
        	Main.SetText(endless_lvl_mode_desc, Translate.I.DoTranslate("SURVIVE_DESC"), 5f);
        }
        else if (lvl.id == 0)
        {
        	Main.SetText(tutorial_or_extreme_lvl_label, Translate.I.DoTranslate("TUTORIAL_DESC"), 5f);
        }
        else if (lvl.is_extreme)
        {
		  	Main.SetText(tutorial_or_extreme_lvl_label, Translate.I.DoTranslate("EXTREME_DESC"), 5f);
        }
        else if (lvl.is_halloween)
        {
		  	halloween_pumpkin_label.text = lvl.GetPumpkins() + "/" + lvl.GetPumkinsMAX();
		  	Main.SetText(halloween_mode_desc, Translate.I.DoTranslate("HALLOWEEN_DESC"), 5f);		  	
            if (lvl.is_low_gravity)
            {
              halloween_mode_desc.text += "" + Environment.NewLine 
                                       + Environment.NewLine + "<color=#FF6600FF>" + Translate.I.DoTranslate("BONUS") + ":</color> " 
                                       + Translate.I.DoTranslate("LOW_GRAVITY") + "!";
            }
        }
        else if (lvl.is_transport)
        {
        	Main.SetText(transport_mode_desc, Translate.I.DoTranslate("TRANSPORT_DESC"), 5f);
        	transport_fuel_canisters_label.text = lvl.GetFuelCanisters() + "/" + CarController.fuel_canister_count_max;
        }

        //stars and tasks
        map_panel_stars_block.SetActive(lvl.stars.Length != 0);
        map_panel_tasks_block.SetActive(lvl.stars.Length != 0 && !lvl.is_transport);

        //replay and ghost block
        bool is_replay_available = lvl.is_playable_with_ghost && BridgePHP.sn != SN_PLATFORM.PREMIUM_NO_WWW
            && BridgePHP.sn != SN_PLATFORM.WEBGL_PORTALS && BridgePHP.sn != SN_PLATFORM.PC_STEAM;
        replay_title.SetActive(is_replay_available);
        replay_error_label_1.text = halloween_error_label_1.text = replay_error_label_2.text = string.Empty;
        replay_panel.SetActive(false);
        SetStatusButtonGHOST(false);

        if (ReplayController.I != null && is_replay_available)
        {
            ReplayController.I.CleanReplayPanel();
            if (lvl.is_playable_with_ghost)
            {
                ReplayController.current_replay = null;
                if(replay_title_textmesh != null)
                {
                    replay_title_textmesh.color = Color.white;
                }
                if (lvl.GetCurrentPoints() > 0)
                {
                    ReplayController.I.ChangeReplayTab(false);
                }
                else 
                {
					Main.SetText(replay_error_label_1, Translate.I.DoTranslate("UNLOCK_AFTER_FINISHED"), 5f);
                }
            }
        }
        //start button
        bool map_go_status = !lvl.is_random_lvl || (lvl.is_random_lvl && (lvl.current_points == 0 || lvl.is_random_lvl_test));
        SetStatusButtonGO(map_go, map_go_status);

        map_go_bg.SetActive(!is_replay_available);
        map_go_with_ghost.SetActive(is_replay_available);
        map_go_with_ghost_bg.SetActive(is_replay_available);
        
		ShowMapPanel();

        if (IsGamepadAvailable() && Main.current_level_clicks == 2)
        {
            JoystickSetNextButton(map_go_status ? map_go : panel_hide);
        }
    }

    public void ShowMapPanel()
    {
    	StartCoroutine(AnimateMapPanelSlide(SlideWindow.Show));
    }

    public void HideMapPanel(bool is_anim)
    {
		if(is_anim)
		{
			StartCoroutine(AnimateMapPanelSlide(SlideWindow.Hide));
		}
		else
		{
			lvl_panel_tr.localPosition = lvl_panel_hide_pos;
		}

        if (Main.current_level != null)
        {
            if (IsGamepadAvailable())
            {
                Main.current_level_clicks = 0;
                JoystickSetNextButton(Main.current_level.point_ren.gameObject);
            }
            else
            {
                Main.current_level = null;
            }
            UpdateMap();
        }
    }

    public void ClickMapToGarage()
    {
		if(Main.current_level.id == 0)
		{
            CheckGravity();
            Main.LoadLevel(Main.current_level.scene_id, false);
		}
		else
		{
			RefreshGarage();
			if(BridgePHP.sn == SN_PLATFORM.IFREE || BridgePHP.sn == SN_PLATFORM.PC_INTEL)
			{
				if (!is_unlock_full_game && !Main.current_level.is_random_lvl && Main.current_level.id == 3)
				{
			  		if(BridgePHP.sn == SN_PLATFORM.IFREE)
					{
						w_unlock_full_game.Show(true);
					}
				}
				else if (!Main.current_level.is_random_lvl || (Main.current_level.is_random_lvl && (Main.current_level.GetCurrentPoints() == 0 || Main.current_level.is_random_lvl_test)))
				{
					w_garage.Show(false);
				}
			}
			else if (!Main.current_level.is_random_lvl || (Main.current_level.is_random_lvl && (Main.current_level.GetCurrentPoints() == 0 || Main.current_level.is_random_lvl_test)))
			{
				w_garage.Show(false);
			}
		}
    }

    public IEnumerator AnimateMapPanelSlide(SlideWindow type)
	{
		Ray ray_cam = cam_menu.ViewportPointToRay(new Vector2(1f, 0f));
		Ray ray_cam_top = cam_menu.ViewportPointToRay(new Vector2(1f, 1f));
		Vector3 vector_cam = w_map.transform.TransformPoint(ray_cam.origin);
		float t = 0f;
		Transform trans = lvl_panel_tr;
		Vector3 pos = trans.localPosition;
		pos.x = type == SlideWindow.Show ? vector_cam.x + lvl_panel_border_point.localPosition.x : lvl_panel_hide_pos.x;

		Vector3 new_main_block_pos = lvl_panel_main_content.position;
		new_main_block_pos.y = ray_cam_top.origin.y;
		lvl_panel_main_content.position = new_main_block_pos;

        Vector3 new_map_go_pos = lvl_panel_map_go_block.position;
        new_map_go_pos.y = ray_cam.origin.y;
        lvl_panel_map_go_block.position = new_map_go_pos;

        if (Main.current_level != null && Main.current_level.is_playable_with_ghost)
        {
			// calculate the distance from the camera to the plane
			Renderer planeRenderer = lvl_panel_replay_bg.GetComponent<Renderer>();
			float bottom_point_y = ray_cam.origin.y + 0.7f;
			float planeHeight = planeRenderer.bounds.size.y;

			// calculate the scale needed for the plane to just reach the bottom of the camera view
			float targetHeight = Mathf.Abs(lvl_panel_replay_bg.position.y - bottom_point_y);
			Vector3 currentScale = lvl_panel_replay_bg.localScale;

			float new_scale = targetHeight / planeHeight;
			currentScale.x *= new_scale;

			// set the plane's scale to the new value
			lvl_panel_replay_bg.localScale = currentScale;

			Vector3 new_error_pos = replay_error_label_2.transform.position;
			new_error_pos.y = lvl_panel_replay_bg.position.y - (planeHeight * new_scale) - 0.35f;
			replay_error_label_2.transform.position = new_error_pos;
		}

        if (Main.current_level != null && Main.current_level.is_halloween)
        {
			// calculate the distance from the camera to the plane
			Renderer planeRenderer = lvl_panel_halloween_rating_bg.GetComponent<Renderer>();
			float bottom_point_y = ray_cam.origin.y + 0.3f + (is_magnet_pumpkins ? 0f : 1.1f);
			float planeHeight = planeRenderer.bounds.size.y;

			// calculate the scale needed for the plane to just reach the bottom of the camera view
			float targetHeight = Mathf.Abs(lvl_panel_halloween_rating_bg.position.y - bottom_point_y);
			Vector3 currentScale = lvl_panel_halloween_rating_bg.localScale;

			float new_scale = targetHeight / planeHeight;
			currentScale.x *= new_scale;

			// set the plane's scale to the new value
			lvl_panel_halloween_rating_bg.localScale = currentScale;

			if (!is_magnet_pumpkins && BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
			{
				lvl_panel_halloween_pack.gameObject.SetActive(true);
			  	Vector3 new_halloween_pos = lvl_panel_halloween_pack.position;
				new_halloween_pos.y = ray_cam.origin.y;
				lvl_panel_halloween_pack.position = new_halloween_pos;
			}
			else
			{
				lvl_panel_halloween_pack.gameObject.SetActive(false);
			}

			rating_halloween_block.SetActive(false);
        	if (Main.current_level.halloween_rating == null || Time.time > Main.current_level.halloween_rating_next_time_loading)
        	{
			  	BridgePHP.I.StartUser(WWW_MODE.LOAD_HALLOWEEN_RATING, new object[]{Main.current_level});
			}
			else
			{
				BridgePHP.I.FillHalloweenRating(Main.current_level.halloween_rating, true);
			}
        }
        
		float initX = pos.x;
		lvl_panel_tr.localPosition = pos;

		for (; t < 1.0f; ) 
		{
			if(type == SlideWindow.Show)
			{
				pos.x = Main.easeOutExpo(lvl_panel_hide_pos.x, initX, t);
			}
			else
			{
				pos.x = Main.easeOutExpo(lvl_panel_show_pos.x, initX, t);
			}
			lvl_panel_tr.localPosition = pos;
			yield return null;
			t += Time.deltaTime * 2.8f;
		}
	}

	public IEnumerator AnimateElement(Transform animate_trans, Vector3 start_pos, Vector3 end_pos, float speed)
	{
		float t = 0f;
		Vector3 pos = start_pos;
		animate_trans.localPosition = pos;

		for (; t < 1.0f; ) 
		{		
			pos.x = Main.easeOutExpo(start_pos.x, end_pos.x, t);
			pos.y = Main.easeOutExpo(start_pos.y, end_pos.y, t);
			pos.z = Main.easeOutExpo(start_pos.z, end_pos.z, t);
			animate_trans.localPosition = pos;
			yield return null;
			t += Time.deltaTime * speed;
		}

		if(animate_trans == upgrades_panel.transform || animate_trans == decals_panel.transform)
		{
			Main.start_realtime = Time.realtimeSinceStartup; //restart timer for animation
		}

		animate_trans.localPosition = end_pos;
	}

    IEnumerator ClickButton(GameObject click_go, string butt_name)
	{
		isNullClick = false; //block input while animating menu

		Vector3 old_scale = click_go.transform.localScale;
		click_go.transform.localScale = new Vector3(old_scale.x * 0.97f, old_scale.y * 0.97f, old_scale.z);

		float pauseEndTime = Time.realtimeSinceStartup + 0.1f; //standart btn click time (animation)
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}

		click_go.transform.localScale = old_scale;

		if (last_gui) 
		{ 
			last_gui.material.color = color_last; 
		}
		last_gui = null;

		switch(butt_name)
		{
			#region Main Window
				case "main_play":
				{
					w_map.Show(false);
					
					if (!MyNotifications.is_init)
					{
					    MyNotifications.Init();
					}
				}
				break;
				#region Login + Social
				case "login_facebook":
				{
					if (facebook_controller != null)
					facebook_controller.gameObject.SetActive(true);
				}
				break;
				case "facebook_friends":
				{
					if (facebook_controller != null)
					facebook_controller.GetFriends();
				}
				break;
				case "facebook_exit":
				{
					if (facebook_controller != null)
					facebook_controller.Logout();
				}
				break;

				case "replay_facebook_login":
				{
					if (facebook_controller != null)
					facebook_controller.GetFriends();
				}
				break;

				case "twitter_init":
				{
					if (twitter_controller != null)
					twitter_controller.gameObject.SetActive(true);
				}
				break;

				case "twitter_login":
				{
					if (twitter_controller != null)
					twitter_controller.Login();
				}
				break;
				case "twitter_logout":
				{
					if (twitter_controller != null)
					twitter_controller.Logout();
				}
				break;	

				case "main_vk":
				{
					Application.OpenURL("https://vk.com/zombie_derby");
				}
				break;
				case "main_facebook":
				{
					Application.OpenURL("https://www.facebook.com/ZombieDerby");
				}
				break;
				case "main_twitter":
                {
					if (Main.isFPS && Main.isLogs && childs_in_info.Length > 0 && childs_in_info[0].activeSelf)
					{
						BridgePHP.sid = "dev_test";
						if (CarController.I != null)
						{
							CarController.I.ShowHint("dev_test enabled!", HintType.big);
						}
						BridgePHP.I.StartUser(WWW_MODE.LOGIN);
					}
					else
					{
                    	Application.OpenURL ("https://twitter.com/ZombieDerby");
                	}
                }
				break;

				case "main_zd1":
				{
					string zd1_url = string.Empty;
					if (BridgePHP.sn == SN_PLATFORM.APP_STORE)
					{
						zd1_url = "itms-apps://itunes.apple.com/app/id794913043";
					}
					else if (BridgePHP.sn == SN_PLATFORM.AMAZON)
					{
						zd1_url = "http://www.amazon.com/gp/mas/dl/android?p=com.talrinix.game.zombiederby";
					}
					else if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
					{
						zd1_url = "market://details?id=com.talrinix.game.zombiederby";
					}
					else if (BridgePHP.sn == SN_PLATFORM.TIZEN)
					{
						zd1_url = "tizenstore://ProductDetail/com.talrinix.game.zombiederby";
					}
					Application.OpenURL(zd1_url);
				}
				break;

				case "zd1_adv_play":
				{
					string zd1_url = "http://www.game-site.example";
					if(BridgePHP.sn == SN_PLATFORM.TIZEN)
					{
						zd1_url = "tizenstore://ProductDetail/com.talrinix.game.zombiederby";
					}
					Application.OpenURL(zd1_url);
					GoToBackWindow();
				}
				break;

				case "zd1_adv_close":
				case "zd2_adv_close":
				{
					GoToBackWindow();
				}
				break;
				#endregion

				#region Settings window
				case "main_settings":
				{
					ShowSettings(true);
				}
				break;

				case "settings_close":
				case "restore_purchases_cancel":
				{
					GoToBackWindow();
				}
				break;

				case "main_sound":
				{
					if (Main.isFPS && !Main.isLogs && Translate.lang_id == 8)
					if (WindowGUI.current == w_settings)
					{
						sound_button_clicks++;
						if(sound_button_clicks == 7)
						{
							EnableLogs();
						}
					}
					ChangeSound(true);
				}
				break;					

				case "main_music":
				{
					if (Main.isFPS && Main.isLogs && Translate.lang_id == 8)
					if (WindowGUI.current == w_settings)
					{
						music_button_clicks++;
						if(music_button_clicks == 7)
						{
							music_button_clicks = 0;
							AddCoins(5000, null, null);
						}
					}
					ChangeMusic(true);
				}
				break;
				#endregion

				#region info
				case "main_info":
				foreach (GameObject go in childs_in_info)
				{
					go.SetActive(!go.activeSelf);
				}
				break;
				#endregion

				#region Achivements
				case "main_achievements":
				case "main_achievements_big":
				{
					UpdateAchievements();
					w_achiements.Show(false);
				}
				break;

				case "achiev_back":
				{
					GoToBackWindow();
				}
				break;
				#endregion

				#region About
				case "main_credits":
				{
					w_about.Show(false);
				}
				break;
				case "about_back":
				{
					w_main_menu.Show(false);
				}
				break;

				case "about_main_logo":
					about_zd_logo_clicks++;
					if (Main.isFPS && !Main.isLogs)
					{
						EnableLogs();
					}
					if (about_zd_logo_clicks == 25)
					{
						if(w_about != null)
						{
							AboutEasterEgg eggs = w_about.gameObject.GetComponent<AboutEasterEgg>();
							if(eggs != null)
							{
								eggs.enabled = true;
							}
						}
					}
				break;
				#endregion

				#region Reset PlayerPrefs
				case "main_reset":
					{
						w_reset_profile.Show(false);
					}
					break;
				case "reset_ok":
					{
						ResetProfile(true, true);

						if (Fuel.I != null)
						{
							Fuel.I.FuelInit();
						}

						ResetHelpItemsStatus();
						RefreshGarage();
						w_main_menu.Show(false);
					}
					break;
				case "reset_cancel":
					{
						GoToBackWindow();
					}
					break;
				#endregion

				#region Exit window
				case "game_exit":
					{
					  w_exit.Show(false);
					}
					break;

				case "exit_ok":
					{
						Application.Quit();
					}
				  break;
				  case "exit_cancel":
					{
					  w_main_menu.Show(false);
					}
				  break;
				#endregion
				#endregion

				#region Levels
			  	case "map_go":
				{
					ClickMapToGarage();
					CarController.is_play_with_ghost = CarController.is_multiplayer = false;
				}
			  	break;

                case "map_go_with_ghost":
				{
					//if ReplayController.current_replay == null -> ghost_replay not selected
					if (ReplayController.current_replay != null && ReplayController.current_replay.path != string.Empty)
					{
						CarController.is_multiplayer = false;
						CarController.is_play_with_ghost = true;

						ClickMapToGarage();
					}
          			else if (replay_title_textmesh != null)
          			{
            			replay_hint_timer = Time.realtimeSinceStartup + 1f;
          			}
				}
			  	break;

			  	case "map_back":
				{
					GoToBackWindow();
				}
			  	break;

				case "panel_hide":
				{
					HideMapPanel(true);
				}
				break;

			  	case "checkpoint_tutorial_cancel":
				{
					GoToBackWindow();
				}
			  	break;

			  	case "replay_line_gui":
				{
					ReplayController.I.SelectReplay(click_go);
				}
			  	break;

			  	case "replay_tab_all":
				{
					if (!BridgePHP.is_loading && !ReplayController.is_friends_coroutine_working)
					{
						ReplayController.I.ChangeReplayTab(false);
					}
				}
			  	break;

			  	case "replay_tab_friends":
				{
					if (!BridgePHP.is_loading && !ReplayController.is_friends_coroutine_working)
					{
						ReplayController.I.ChangeReplayTab(true);
					}
				}
			  	break;

			  	case "lvl_1":
				{
				  	Level current_level= click_go.transform.parent.GetComponent<Level>();
				  	if (current_level)
				  	{
					  	current_level.Select();
					}
				}
			  	break;
				#endregion

				#region Garage
                case "butt_go":
				{
					StartRaceGo();
				}
                break;

                case "bad_car_go":
				{
                    GoToBackWindow();
                    is_go_after_attention = true;
                    StartRaceGo();
				}
                break;

                case "bad_car_cancel":
				{
					GoToBackWindow();
				}
                break;

				case "intro_1_go":
				{
					ExitToGarage();
				}
				break;

				case "intro_2_go":
				{
					w_gameplay.Show(false);
					is_show_intro_2 = false;
				}
				break;

				case "restart_with_fuel":
				{
					if(CarController.I != null && !CarController.is_multiplayer)
					{
						CarController.I.Restart(true);
					}
				}
				break;

				case "restart_without_fuel":
				{
					if(CarController.I != null && !CarController.is_multiplayer)
					{
						CarController.I.Restart(false);
					}
				}
				break;

				case "pause_cancel":
				{
					ResumePause(true);
				}
				break;

				case "save_fuel_ok":
				{
					ResumePause(false);
                    w_gameplay.Show(false);
				}
				break;

			    case "butt_back":
				{
					w_map.Show(false);
				}
			  	break;

			  	case "car_next":
				{
					CarNext();
				}
			  	break;

			  	case "car_prev":
				{
					CarPrev();
				}
			  	break;

				//Create or Upgrade a car
				case "car_buy":
			  	{
			  		if (!Car.CurrentAvailable())
			  		{
					    if (GetCoins() >= Car.Current.price)
					    {
						    SoundScript.PlaySound(SoundScript.Buy);
						    Car.BuyCar();
						    DecreaseCoins(Car.Current.price, "BuyCar", Main.current_car_id.ToString(), false);
						    
						    if (Main.current_car_id >= 1)
						    {
						      Car.SetLastCarBoughtID();
						      upgrade_rewarded_car_id = Main.current_car_id;
						    }
                
						    ResetUpgradeRewardedItem(true);
						    RefreshGarage();
					    }
					    else
					    {
						    NoMoneyWindow(Car.Current.price - GetCoins());
					    }
				  	}
				}
			  	break;

                case "wh":
                case "fuel":
                case "gun":
                case "nit":
                case "arm":
				{
					PreBuyItem(butt_name);
				}
			  	break;

			    //Select a decal
			    case "d_empty":
			    {
			    	if (CarController.I != null)
				  	{
				  		CarController.I.SetDecal(-1, true);
				  	}
				}
			  	break;

			    //Buy a decal
			    case "d_0":
			    case "d_1":
			    case "d_2":
			    case "d_3":
				{
					PreBuyItem(butt_name);
				}
			  	break;

				//Upgrades || Decals
				case "butt_paint_or_upgrades":
				{
					SwitchUpgradesOrDecals(!upgrades_panel.activeSelf, true);
				}
			  	break;

				#region Buy Window
                case "item_ok":
				{
					BuyItem(false);
				}
                break;
                case "item_cancel":
				{
					w_garage.Show(false);
				}
                break;
				#endregion

			    case "donate_button":
				{
					if (WindowGUI.current != w_donate)
					{
						donate_clicks = 0;
					}

			        bool is_offer_available = false;
					offer_wall_button.SetActive(is_offer_available);

					DonateShow(click_go);

					if(Main.isFPS && Main.isLogs)
					{
						if(WindowGUI.current == w_donate)
						{
							if(donate_clicks == 7)
							{
								donate_clicks = 0;
								w_cheats.Show(false);
							}
							donate_clicks++;
						}
						else
						{
							donate_clicks = 0;
						}
					}
				}
			  	break;

			  	case "donate_cancel":
				{
					GoToBackWindow();
				}
			  	break;

				//Shop Donate Items Buy Click
			  	case "d1":
                  case "d2":
                  case "d3":
                  case "d4":
                  case "d5":
                  case "d6":
                  case "d7":
                  case "d8":
                  case "d9":
                  case "d10":
				{
					DonateStart(click_go);
				}
			  	break;

                case "coins_rewarded_button":
				{
					if (Application.isEditor)
					{
						CoinsReward();
					}
					else if (adv_contoller != null)
					{
						adv_contoller.ShowRewardedVideo(MyAdvertising.RewardType.Coins);
					}
				}
			  	break;

			    case "donate_coins_rewarded":
				{
					if (Application.isEditor)
					{
						DonateCoinsReward();
					}
					else if (adv_contoller != null)
					{
						adv_contoller.ShowRewardedVideo(MyAdvertising.RewardType.DonateCoins);
					}
				}
			  	break;

				#region Rewarded Fuel + Revive
			    case "rewarded_fuel":
				{
					if (Application.isEditor)
					{
						FuelReward();
					}
					else if (adv_contoller != null)
					{
						adv_contoller.ShowRewardedVideo(MyAdvertising.RewardType.Fuel);
					}
				}
			  	break;

				case "rewarded_revive":
				{
					if (Application.isEditor)
					{
            			if (CarController.I != null)
						{
						  CarController.I.ReviveCar();
						}
					}
					else if (adv_contoller != null )
					{
						adv_contoller.ShowRewardedVideo(MyAdvertising.RewardType.Revive);
					}
          
          			if (CarController.I != null)
          			{
            			CarController.I.ReviveResetTimer();
          			}
				}
				break;

        		case "revive_cancel":
        		{
				  ReviveCancel();
        		}
        		break;
        
				case "item_ok_rewarded":
			    {
					if (Application.isEditor)
					{
						UpgradeReward(); 
					}
					else if (adv_contoller != null)
					{
						adv_contoller.ShowRewardedVideo(MyAdvertising.RewardType.Upgrade);
					}
				}
			  	break;
				#endregion

			  	//Back in menu after finish a race
			  	case "pause_to_garage":
				{
					ExitToGarage();
				}
			  	break;

			  	case "complete_to_garage":
				{
					if (Main.current_level.id == 0 && is_show_intro_1)
					{
						w_intro_1.Show(false);
					}
					else
					{
						ExitToGarage();
					}
				}
			  	break;

				//SOCIAL Screenshots
				#region Garage. Taken happy face by complete a level
				case "take_photo":
				{
					if(Screenshoter.I != null)
					{
						Screenshoter.I.ShowInGarage();
					}
				}
				break;

				case "photo_back":
				{
					GoToBackWindow();
				}
				break;

				case "take_photo_action":
				{
					if(Screenshoter.I != null)
					{
						StartCoroutine(Screenshoter.I.Create());
					}
				}
				break;
				#endregion

				#region Complete. Screenshots
				case "complete_screenshot_preview":
				{
					if(Screenshoter.I != null)
					{
						Screenshoter.I.ShowInCompleteBigPreview();
					}
				}
				break;

				case "complete_photo_back":
				{
					if(Screenshoter.I != null)
					{
						Screenshoter.I.HideInComplete();
					}
				}
				break;

				case "screenshot_to_disk":
				{
					StartCoroutine(Screenshoter.I.Share(ShareType.to_disk));
				}
				break;

			    case "screenshot_to_vk":
				{
					StartCoroutine(Screenshoter.I.Share(ShareType.to_vk));
				}
			  	break;

				case "screenshot_to_facebook":
				{
					StartCoroutine(Screenshoter.I.Share(ShareType.to_facebook));
				}
				break;

				case "screenshot_to_twitter":
				{
					StartCoroutine(Screenshoter.I.Share(ShareType.to_twitter));
				}
				break;
				#endregion
				#endregion

				#region Help
			  	case "help":
				{
					if(!is_tutorial_paused)
						ShowHelp(0, false);
				}
			  	break;

			  	case "help_close":
				{
					GoToBackWindow();
				}
			  	break;

			  	case "help_page_next":
				{
					if(help_page_index < help_items.Length - 1 && help_items[help_page_index + 1].is_completed)
					{
						help_page_index++;
						ShowHelp(help_page_index, false);
					}
				}
			  	break;

			  	case "help_page_prev":
				{
					if(help_page_index > 0)
					{
						help_page_index--;
						ShowHelp(help_page_index, false);
					}
				}
			  	break;
				#endregion

				case "tilt_toggle":
				{
					TiltToggle(true);
				}
			  	break;

				case "notification_toggle":
				{
				  NotificationToggle(true);
				}
			  	break;

				case "vibration_toggle":
				{
					VibrationToggle(true);
				}
			  	break;

			  	case "graphics_toggle":
				{
					GraphicsToggle(true);
				}
			  	break;
			  
				case "fps_toggle":
				{
					FPSToggle(true);
				}
				break;

				case "facebook_toggle":
				{
					FacebookToggle(true);
				}
				break;

				case "twitter_toggle":
				{
					TwitterToggle(true);
				}
				break;

			  	#region Translate. Select language
			    case "lang_selector":
				{
					if(Translate.I != null)
					{
						Translate.I.SwitchLang();
					}
				}
			  	break;
				#endregion

				#region IAP
			  	case "restore_purchase":
				{
					if(Purchaser.I != null)
					{
						Purchaser.I.RestorePurchases();
					}
				}
				break;
				#endregion

			  case "rate_me_now":
				{
					string rate_me_url = string.Empty;
					if (BridgePHP.sn == SN_PLATFORM.APP_STORE)
					{
						rate_me_url = "itms-apps://itunes.apple.com/app/id1119164555";
					}
					else if (BridgePHP.sn == SN_PLATFORM.AMAZON)
					{
						rate_me_url = "http://www.amazon.com/gp/mas/dl/android?p=com.talrinix.game.amazon.zombiederby2";
					}
					else if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
					{
						rate_me_url = "market://details?id=com.talrinix.game.zombiederby2";
					}
					else if(BridgePHP.sn == SN_PLATFORM.WINDOWS)
					{
						rate_me_url = "ms-windows-store://review/?ProductId=9wzdncrfj0pp";
					}
					else if(BridgePHP.sn == SN_PLATFORM.TIZEN)
					{
						rate_me_url = "tizenstore://ProductDetail/com.talrinix.game.zombiederby2";
					}
					Application.OpenURL(rate_me_url);

					counter_rate_me = -1;
					Main.SET_SecurePlayersPrefs("rm", counter_rate_me);
					GoToBackWindow();
				}
			  	break;
			  	case "rate_me_later":
				{
					GoToBackWindow();
				}
			  	break;
			  	case "rate_me_never":
				{
					counter_rate_me = -1;
					Main.SET_SecurePlayersPrefs("rm", counter_rate_me);
					GoToBackWindow();
				}
			  	break;

				#region Rating (Level id 1 for ZD2)
				case "main_rating":
				{
					w_rating.Show(false);
				}
				break;
				case "rating_back":
				{
					GoToBackWindow();
				}
				break;

				case "rating_tab":
				{
					if (RatingController.I != null)
				  	{
						TabItem tab_item = click_go.transform.parent.GetComponent<TabItem>();
						if (tab_item != null)
					  	{
							RatingController.I.ChangeTab(tab_item.id);
					  	}
				  	}
				}
				break;

				case "rating_filter_world":
				{
					if (RatingController.I != null)
				  	{
						RatingController.I.ChangeSegment(0);
				  	}
				}
				break;
				case "rating_filter_local":
				{
					if (RatingController.I != null && BridgePHP.player.country_id != 0)
				  	{
						RatingController.I.ChangeSegment(1);
				  	}
				}
				break;
				#endregion

				#region NO Money Window
			  	case "no_money_ok":
				{
					w_donate.Show(false);
				}
			  	break;

			  	case "no_money_cancel":
				{
					GoToBackWindow();
				}
			  	break;
				#endregion

				#region In app notifications window
				case "notif_ok":
				{
					NotificationToggle(true, 1);
					w_main_menu.Show(false);
				}
				break;

				case "notif_cancel":
				{
					NotificationToggle(true, 0);
					w_main_menu.Show(false);
				}
				break;
				#endregion

				#region Cheats
				case "cheat_cancel":
				{
					GoToBackWindow();
				}
				break;

				case "cheat_all_lvl":
				{
					UseCheat();

					foreach (Level level in levels)
					{
						//point for level
						if (level.id >= 0 && level.id <= 8)
						{
					  		level.SetPoints(999);
					  	}
					}
					RefreshGarage();
				}
				break;

				case "cheat_unlock_car":	
				{
					UseCheat();
					Main.SET_SecurePlayersPrefs("c" + Main.current_car_id, 1);
					RefreshGarage();

				}
				break;

				case "cheat_remove_car":
				{
					UseCheat();
					Main.DELETE_KeyPlayerPrefs("c" + Main.current_car_id);
					foreach (ShopItem item in shop_items)
					{
						Main.DELETE_KeyPlayerPrefs("c" + Main.current_car_id + item.buy_button.name);
					}
					Car.SetHP();
					RefreshGarage();
				}
				break;

				case "cheat_1000_coins":
				{
					UseCheat();
					AddCoins(1000, null, null);
					is_magnet_pumpkins = true;
					RefreshGarage();
				}
				break;

				case "cheat_0_coins":
				{
					UseCheat();
					Main.DELETE_KeyPlayerPrefs("co");
					RefreshGarage();
				}
				break;

				case "cheat_increase_fuel":
				{
					UseCheat();
					if (Fuel.I != null)
					{
						Fuel.I.IncreaseFuel(99);
					}
					RefreshGarage();
				}
				break;

				case "cheat_decrease_fuel":
				{
					UseCheat();
					if (Fuel.I != null)
					{
						Fuel.I.DecreaseGlobalFuel();
						Fuel.I.SetGlobalFuel(0);
						Fuel.I.UpdateFuelValueGUI();
					}
					RefreshGarage();
				}
				break;

				case "cheat_delete_in_app_purchase":
				{
					UseCheat();
					foreach (DonateItem item in donate_items)
					{
						string donate_item_name = item.gameObject.name;
						Main.DELETE_KeyPlayerPrefs(donate_item_name);
					}
					Main.DELETE_KeyPlayerPrefs("dis_adv");
					Main.DELETE_KeyPlayerPrefs("amf");
                    Main.DELETE_KeyPlayerPrefs("first_donate_and_attempts");
					for (int i = 1; i < 5; i++)
					{
						Main.DELETE_KeyPlayerPrefs("promoPack" + i);
					}
					CheckDonateItems();
				}
				break;

				case "cheat_delete_all_prefs":
				{
					UseCheat();
					ResetProfile(false, false);
				}
				break;

				case "cheat_disable_adv":
				{
					UseCheat();
					is_adv_show_interstitial = false;
				}
				break;

				case "cheat_chartboost":
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
				break;

				case "cheat_unity_ads":
				{
					if (Advertisement.isInitialized && Advertisement.IsReady(MyAdvertising.unity_default_zone))
					{
						Advertisement.Show(MyAdvertising.unity_default_zone);
						Main.DebugLog("ADV: SHOW UnityADS!");
					}
				}
				break;

				case "cheat_rewarded_unity_ads":
				{
					if (Advertisement.isInitialized && Advertisement.IsReady(MyAdvertising.unity_reward_zone))
					{
						Advertisement.Show(MyAdvertising.unity_reward_zone);
						Main.DebugLog("SHOW UnityADS!");
					}
				}
				break;

				case "cheat_rewarded_chartboost":
				{
					if (Chartboost.isInitialized() && Chartboost.hasRewardedVideo(CBLocation.Default)) 
            		{
						Chartboost.showRewardedVideo(CBLocation.Default);
						Main.DebugLog("SHOW Charstboost!!!");
              		}
				}
				break;

				case "cheat_rewarded":
				{
					adv_contoller.ShowRewardedVideo(MyAdvertising.RewardType.None);
				}
				break;

				case "cheat_reset_rewarded":
				{
					PlayerPrefs.DeleteKey("reward_time");
					PlayerPrefs.DeleteKey("donate_reward_time");
					PlayerPrefs.DeleteKey("revive_reward");
					PlayerPrefs.DeleteKey("upgrade_reward");
					PlayerPrefs.DeleteKey("fuel_reward");
				}
				break;

				case "cheat_unity_iap_promo_1":
				{
					adv_contoller.ShowPromo(1, true);
				}
				break;

				case "cheat_unity_iap_promo_2":
				{
					adv_contoller.ShowPromo(2, true);
				}
				break;

				case "cheat_unity_iap_promo_3":
				{
					adv_contoller.ShowPromo(3, true);
				}
				break;

				case "cheat_unity_iap_promo_4":
				{
					adv_contoller.ShowPromo(4, true);
				}
				break;

				case "cheat_test_notification":
				{
					MyNotifications.PushLocalStart(DateTime.Now.AddSeconds(30), Translate.I.DoTranslate("NOTIF_1"), "3days", 1);
				}
				break;

				case "cheat_rate_me":
				{
					w_rate_me.Show(false);
				}
				break;
				#endregion

				case "fuel_low_cancel":
				case "hp_info_cancel":
				{
					w_garage.Show(false);
				}
				break;

				case "hp_info_button":
				{
					w_hp_info.Show(false);
				}
				break;

				#region Game Center + Google Play Service
				case "google_play_toggle":
				{
					GooglePlayServiceToggle(true);
				}
				break;

				case "google_play_achievements":
				{
					if (Social.localUser.authenticated)
					{
						Social.ShowAchievementsUI();
					}
				}
				break;
				
				case "google_play_rating":
				{
					if (Social.localUser.authenticated)
					{
						Social.ShowLeaderboardUI();
					}
				}
				break;
				#endregion

				#region Saves
				case "save_local":
				{
					ConfirmSaves(false);
				}
				break;
				case "save_server":
				{
					ConfirmSaves(true);
				}
				break;
				case "saves_confirm_ok":
				{
					SETSaves(is_selected_server_save);
				}
				break;
				case "saves_confirm_cancel":
				{
					GoToBackWindow();
				}
				break;
				#endregion

				#region ZD1 unlock AFTER end 3jungle_2
				case "unlock_ok":
				{
					is_unlock_full_game = true;
					w_map.Show(false);
				}
				break;

				case "unlock_cancel":
				{
					w_map.Show(false);
				}
				break;
				#endregion

				#region Bonus 1000
				case "bonus_1000_close":
				{
					GoToBackWindow();
				}
				break;
				#endregion

				#region Go To App Store
				case "go_to_google_play":
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.talrinix.game.zombiederby2");
				}
				break;

				case "go_to_appstore":
				{
					Application.OpenURL("https://itunes.apple.com/app/id1119164555");
				}
				break;
				#endregion

				#region Promo packs
				case "starter_pack_button":
				{
					Purchaser.I.InitializePurchasing();
					if (is_starter_pack)
					{
						w_starter_pack.Show(false);
					}
					else if (is_special_pack_2)
					{
						w_special_pack_2.Show(false);
					}
				}
				break;

				case "halloween_pack_button":
				{
					Purchaser.I.InitializePurchasing();
					w_halloween_pack.Show(false);
				}
				break;

				case "starter_pack_close":
				case "special_pack_2_close":
				case "halloween_pack_close":
				{
					GoToBackWindow();
				}
				break;
				#endregion

				#region GDPR agree
				case "gdpr_agree":
				{
					Main.SET_SecurePlayersPrefs("gdpr", 1);
					w_main_menu.Show(false);
				}
				break;

				case "gdpr_terms":
				{
					Application.OpenURL("https://www.studio-site.example/privacy/");
				}
				break;
				#endregion
		}

	    isNullClick = true; //animation complete -> can make input
    }

	void SwitchUpgradesOrDecals(bool isEnableUpgrades, bool is_animate)
	{
		upgrades_panel.SetActive(isEnableUpgrades);
		decals_panel.SetActive(!isEnableUpgrades);

		Vector3 start_pos = Vector3.zero - Vector3.up * 4f;
		Vector3 end_pos = Vector3.zero;

		if(upgrades_decals_switch_button != null)
		{
			if (isEnableUpgrades)
		    {
				if (w_garage.gameObject.activeInHierarchy)
				{
					if(is_animate)
					{
						StartCoroutine(AnimateElement(upgrades_panel.transform, start_pos, end_pos, 3f));
					}
					else
					{
						upgrades_panel.transform.localPosition = end_pos;
					}
				}
				upgrades_decals_switch_button.material.mainTexture = decals_texture;
			}
			else
			{
				if(is_animate)
				{
					StartCoroutine(AnimateElement(decals_panel.transform, start_pos, end_pos, 3f));
				}
				else
				{
					decals_panel.transform.localPosition = end_pos;
				}
				upgrades_decals_switch_button.material.mainTexture = upgrades_texture;
			}
		}
	}

	#region Buy stuffs
	void PreBuyItem(string butt_name)
    {
		if (!Car.CurrentAvailable())
		{
      		if (!is_all_avaiable) 
      		{
      			return;
      		}
		}

        foreach (ShopItem item in shop_items)
        {
          	if (item.buy_button.name == butt_name)
          	{
            	if (Application.isEditor && Input.GetKey(KeyCode.Delete))
            	{
                    item.Buy(0);
                    return;
            	}

        		int current_lvl = item.CurrentLvl();
            	int max_lvl = item.MaxLvl();

            	//Click on a decal
            	if (current_lvl == max_lvl && item.is_decal)
	            {
	             	CarController.I.SetDecal(item.decal_id, true);
	            }
	            else //Equip or bye
	            {
					int _current_lvl = current_lvl;
					if (_current_lvl == max_lvl)
					{
						_current_lvl--;
						buy_window_title.text = Translate.I.DoTranslate("BOUGHT");
						buy_button_item_ok.gameObject.SetActive(false);
						buy_button_item_ok_rewarded.gameObject.SetActive(false);

                        if (IsGamepadAvailable())
                        {
                          JoystickSetNextButton(buy_window_close);
                        }
					}
					else
					{
						buy_window_title.text = Translate.I.DoTranslate("BUY");
						bool is_booster = false;
						is_booster = upgrade_rewarded_item == item && Main.current_car_id == upgrade_rewarded_car_id
							&& current_lvl == 0 && adv_contoller.IsRewardAvailable();

						buy_button_item_ok.gameObject.SetActive(true);
						buy_button_item_ok_rewarded.gameObject.SetActive(is_booster);
						Vector3 pos = buy_button_item_ok.localPosition;
						pos.x = is_booster ? 2.35f : 0f;
						buy_button_item_ok.localPosition = pos;
					}

					int price = item.PriceFinal(_current_lvl);
					item_name_for_buy = butt_name;
					item_title.text = Translate.I.DoTranslate(item.translate_name_key) + (item.is_decal ? string.Empty : (" " + (_current_lvl + 1) + " " + Translate.I.DoTranslate("LVL")));
					if(item_icon_renderer)
					{
						if(item.buy_button)
						{
							item_icon_renderer.material.mainTexture = item.buy_button.GetComponent<Renderer>().material.mainTexture;
						}
					}
					item_price.text = price.ToString();

                    if (Application.isEditor && Input.GetKey(KeyCode.LeftShift))
                    {
                        BuyItem(true);
                    }
                    else
                    {
                        GarageBlockBG(true);
                        w_item_buy.Show(true);

                        string desc = Translate.I.DoTranslate(item.translate_desc_key);
                        Main.SetText(item_desc, desc, 7f);
                    }
                }
            }
        }
        return;
    }

    private void NoMoneyWindow(int need_value)
    {
      GarageBlockBG(true);
      w_garage_no_money.Show(true);

	  string text_no_money_1 = string.Empty;
      	if(BridgePHP.sn == SN_PLATFORM.PREMIUM || BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW || BridgePHP.sn == SN_PLATFORM.WEBGL_KONG || BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS
      		 || BridgePHP.sn == SN_PLATFORM.PC_INTEL || BridgePHP.sn == SN_PLATFORM.PC_GAMETOP || BridgePHP.sn == SN_PLATFORM.PC_STEAM)
      	{
			text_no_money_1 = Translate.I.DoTranslate("NO_MONEY_1_B");
			no_money_2_tm.text = string.Empty;
			no_money_window_buttons_for_buy.SetActive(false);
			no_money_window_buttons_for_preview.SetActive(true);
			Vector3 new_pos_first_text = no_money_1_tm.transform.localPosition; new_pos_first_text.y = 0.7f; no_money_1_tm.transform.localPosition = new_pos_first_text;
      	}
      	else
      	{
			text_no_money_1 = Translate.I.DoTranslate("NO_MONEY_1_A");
			Main.SetText(no_money_2_tm, Translate.I.DoTranslate("NO_MONEY_2"), 7f);
			no_money_window_buttons_for_buy.SetActive(true);
			no_money_window_buttons_for_preview.SetActive(false);
      	}
      text_no_money_1 = text_no_money_1.Replace("[x]", need_value.ToString());
      Main.SetText(no_money_1_tm, text_no_money_1, 7f);  
    }

    void BuyItem(bool is_free)
    {
        foreach (ShopItem item in shop_items)
        {
          if (item.buy_button.name == item_name_for_buy)
          {
                int current_lvl = item.CurrentLvl();     
                if(current_lvl < item.MaxLvl())
                {
                    int coin_player = GetCoins();

                    if (coin_player >= item.PriceFinal(current_lvl) || is_free)
                    {
                        //Analytics event name
						string analytics_event_id = item.translate_name_key.ToLower() + "_car" + Main.current_car_id + "_" + (current_lvl + 1);
						if (item.is_decal)
						{
						  	analytics_event_id = item.translate_name_key.ToLower() + "_car" + Main.current_car_id + "_" + item.decal_id;
						}

                        if (upgrade_rewarded_item == item && Main.current_car_id == upgrade_rewarded_car_id)
                        {
                          ResetUpgradeRewardedItem(is_free);
                        }

                        if (upgrade_rewarded_car_id == -1 && Main.current_car_id == 0 && !item.is_decal)
                        {
                          Car.SetLastCarBoughtID();
                          upgrade_rewarded_car_id = Main.current_car_id;
                        }

                        if (!is_free)
                        {
                          DecreaseCoins(item.PriceFinal(current_lvl), item.analytics_item_type, analytics_event_id, false);
                        }
                        SoundScript.PlaySound(SoundScript.Buy);

                        //plus for lvl.Buy
                        current_lvl++;

                        item.Buy(current_lvl);

                        if (item.is_need_respawn_car)
                        {
                            if (current_lvl == 1 || item_name_for_buy == "wh")
                            {
                                CameraGarage.SetView(item.view_cam);
                            }
                        }

						if (item.is_decal)
						{
						    CarController.I.SetDecal(item.decal_id, true);
						}

						UpdateGarageAchievements();
						item.UpdateProgressBarAndPrice(current_lvl);						

                        if (w_item_buy.gameObject.activeSelf)
                        {
                            w_garage.Show(false);
                        }
                    }
                    else
                    {
                        NoMoneyWindow(item.PriceFinal(current_lvl) - coin_player);
                    }
                }
                else
                {
                    if (item.is_decal)
                    {
                        CarController.I.SetDecal(item.decal_id, true);
                    }
                }
            }
        }
    }
    #endregion

    #region Tutorial/Help ZD2
    public void ResetHelpItemsStatus()
    {
    	foreach (HelpItem hi in help_items)
    	{
    		hi.is_completed = false;
    	}
    }

    public void UpdateHelpItemsStatus()
    {
    	foreach (HelpItem hi in help_items)
    	{
    		hi.GetCompleted();
    	}
    }

    public void UpdateTutorialTimer()
    {
    	timer_show_tutorial = show_tutorial_duration - (Time.realtimeSinceStartup - last_time_show_tutorial);
    }

    public void ShowHelp(int index, bool is_autotutorial)
    {
    	is_now_auto_tutorial = is_autotutorial;

    	//delete all help points if exists
    	foreach (Transform point in help_points_container.transform)
    	{
			Destroy(point.gameObject);
    	}

    	if (is_autotutorial)
    	{
	    	last_time_show_tutorial = Time.realtimeSinceStartup;
	    	UpdateTutorialTimer();
	    	auto_tutorial_index = index;
			if (help_timer != null)
			{
				help_timer.gameObject.SetActive(true);
			}
    	}
    	else
    	{
    		help_page_index = index;
			if (help_timer != null)
			{
				help_timer.gameObject.SetActive(false);
			}

			//dynamic help points creation
	    	Vector3 start_pos = help_points_container.transform.position;
	    	float dist = 0.6f;
	    	for (int i = 0; i < help_items.Length; i++) 
	    	{
				Vector3 new_pos = start_pos + (Vector3.right * (float)(i - help_items.Length * 0.5f + (help_items.Length % 2 == 0 ? 0.5f : 0f)) * dist);
				GameObject go = (GameObject)Instantiate(help_point_big_prefab, new_pos, Quaternion.identity);
				go.transform.SetParent(help_points_container.transform);
				
				if (i == help_page_index)
				{
					GameObject go2 = (GameObject)Instantiate(help_point_small_prefab, new_pos - Vector3.forward * 1f, Quaternion.identity);
					go2.transform.SetParent(help_points_container.transform);
				}
				
	    	}
    	}
		Main.DebugLog("ShowHelp: " + index);

		if (help_prev != null)
			help_prev.SetActive(index != 0 && !is_autotutorial);

		if (help_next != null)
			help_next.SetActive(index < help_items.Length - 1 && !is_autotutorial);

		if (help_close != null)
			help_close.SetActive(!is_autotutorial);

		if (is_autotutorial && index != 0 && !is_tutorial_paused)
		{
    		Pause(false, true);
    	}

    	//set active current only help page by index
    	GameObject last_arrow_active = null;
    	for (int i = 0; i < help_items.Length; i++) 
	    {
	    	if (help_items[i] != null)
	    	{
	    		help_items[i].go.SetActive(i == index);
	    		if (is_autotutorial)
	    		{
	    			if (help_items[i].arrow_go != null)
	    			{
	    				if (i == index)
	    				{
	    					help_items[i].arrow_go.SetActive(true);
	    					last_arrow_active = help_items[i].arrow_go;
	    				}
	    				else
	    				{
		    				//not disable arrow for this index if there is one more help_item with same arrow
		    				if (last_arrow_active != help_items[i].arrow_go)
		    				{
		    					help_items[i].arrow_go.SetActive(false);
		    				}
	    				}
	    			}
	    		}
	    	}
	    }

    	bool is_default_touch = false;
    	bool is_tvos = false;
    	bool is_pc = false;
		
		is_default_touch = true;
    	switch(index)
    	{
    		case 0:
	    	help_accel_default_touch.SetActive(is_default_touch);
	    	help_accel_tvos.SetActive(is_tvos);
	    	help_accel_pc.SetActive(is_pc);

    		if (is_pc)
    			AddGamePadText(help_accel_pc, index);
	    	break;

    		case 1:
	    	help_fire_default_touch.SetActive(is_default_touch);
	    	help_fire_tvos.SetActive(is_tvos);
	    	help_fire_pc.SetActive(is_pc);

    		if (is_pc)
    			AddGamePadText(help_fire_pc, index);
	    	break;

    		case 2:
	    	help_nitro_default_touch.SetActive(is_default_touch);
	    	help_nitro_tvos.SetActive(is_tvos);
	    	help_nitro_pc.SetActive(is_pc);
	    	
    		if (is_pc)
    			AddGamePadText(help_nitro_pc, index);
	    	break;

    		case 3:
	    	help_tilt_accelerometer.SetActive(is_default_touch && !Main.isTiltWithButtons);
	    	help_tilt_buttons.SetActive(is_default_touch && Main.isTiltWithButtons);
	    	help_tilt_tvos.SetActive(is_tvos);
	    	help_tilt_pc.SetActive(is_pc);

    		if (is_pc)
    			AddGamePadText(help_tilt_pc, index);
	    	break;

    		case 4:
	    	help_text_tap_something.SetActive(is_default_touch && is_autotutorial);
	    	help_block_speed_and_fuel.SetActive(!is_autotutorial);
	    	help_text_tap_tvos.SetActive(is_tvos && is_autotutorial);
	    	help_text_tap_pc.SetActive(is_pc && is_autotutorial);
	    	break;
    	}

    	w_help.Show(is_autotutorial);
    }

    private void AddGamePadText(GameObject _help_block_pc, int help_translate_index)
    {
      help_translate_index++;
      TextMesh _text_mesh = _help_block_pc.GetComponentInChildren<TextMesh>();
      if (_text_mesh != null)
      {
        if (IsGamepadAvailable())
        {
           string text_input = Translate.I.DoTranslate("TUTORIAL_" + help_translate_index + "_PC") + " " + Environment.NewLine 
                 + Environment.NewLine + Translate.I.DoTranslate("TUTORIAL_" + help_translate_index + "_GAMEPAD");
           Main.SetText(_text_mesh, text_input, 10f); 
        } 
        else
        {
           string text_input = Translate.I.DoTranslate("TUTORIAL_" + help_translate_index + "_PC");
           int lastKeyboard = text_input.LastIndexOf('(');
           if (lastKeyboard > 0)
           {
              text_input = text_input.Substring(0, lastKeyboard - 1) + ".";
           }
           Main.SetText(_text_mesh, text_input, 10f);
        }
      }

      MeshRenderer[] inner_meshes = _help_block_pc.GetComponentsInChildren<MeshRenderer>();
      foreach (MeshRenderer inner_mesh in inner_meshes)
      {
        if (inner_mesh.gameObject.name != "text")
        {
          //sprites on help windows
          inner_mesh.enabled = !IsGamepadAvailable();
        }
      }
    }
    #endregion

    #region Achievements
    public void UpdateAchievements()
    {
        google_play_achievements_butt.SetActive(false);
        game_center_achievements_butt.SetActive(false);

        if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
        {
            google_play_achievements_butt.SetActive(true);
        }

        int achievements_got_count = 0;
	    for (int i = 0; i < achievements.Length; i++)
	    {
            achievements[i].UpdateAchievement();
	      	if(achievements[i].status)
	      	{
				achievements_got_count++;
			}
	    }

	    if (achievements_count_label != null)
	    {
            achievements_count_label.text = achievements_got_count + "/" + achievements.Length;
	    }
		if (achievements_progress != null)
		{
		    Vector3 new_scale = achievements_progress.localScale;
		    new_scale.x = ach_progress_bar_scale_x * ((float) achievements_got_count / achievements.Length);
		    achievements_progress.localScale = new_scale;
		}

        if (!is_garage)
        {
            complete_ach_unlock.SetActive(achievements_got_count > Achievement.total_completed);
        }
        Achievement.total_completed = achievements_got_count;

		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE)
		{
			if (!Application.isEditor)
		    {
		        BridgePHP.I.SyncAchievements();
		    }
		}
    }

    public void UpdateGarageAchievements()
    {
      foreach (Achievement ach in achievements)
      if (ach.id == AchivType.UPGRADE_ALL_CARS || ach.id == AchivType.DECAL_TUNING)
      {
        ach.UpdateAchievement();
      }
    }
    #endregion

    #region Settings
	public void ShowSettings(bool is_open_setting)
    {
		GraphicsToggle();
	    GameCenterToogle();
	    GooglePlayServiceToggle();
	    FacebookToggle();
	    TwitterToggle();

	    if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
		{
		    sync_hint_label.text = Translate.I.DoTranslate("SYNC_HINT_GOOGLE_PLAY");
		}
		else if (BridgePHP.sn == SN_PLATFORM.APP_STORE)
		{
		    sync_hint_label.text = Translate.I.DoTranslate("SYNC_HINT_GAME_CENTER");
		}
		else if (BridgePHP.sid != string.Empty)
		{
			sync_hint_label.text = "deviceUniqueIdentifier: " + BridgePHP.sid;
		}
		else
		{
			sync_hint_label.text = string.Empty;
		}

	    if(is_open_setting)
	    {
	    	FPSToggle();
	    	tilt_toggle_butt.SetActive(true);
	    	TiltToggle();

			if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.AMAZON)
			{
				notification_toggle_go.SetActive(true);
				NotificationToggle();
			}
			else
			{
				notification_toggle_go.SetActive(false);
			}

	    	if(BridgePHP.sn == SN_PLATFORM.AMAZON || BridgePHP.sn == SN_PLATFORM.PREMIUM 
	    		|| BridgePHP.sn == SN_PLATFORM.UNDERGROUND || BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW
	    		|| BridgePHP.sn == SN_PLATFORM.IFREE)
	    	{
	    		Vector3 tilt_pos = tilt_toggle_butt.transform.localPosition; tilt_pos.y = 2.06f; tilt_toggle_butt.transform.localPosition = tilt_pos;
	    		Vector3 virbartion_pos = vibration_butt.transform.localPosition; virbartion_pos.y = 0.727f; vibration_butt.transform.localPosition = virbartion_pos;
	    	}

		    //primary VIBRO button on
		    if (SystemInfo.supportsVibration)
		    {
		        vibration_butt.SetActive(true);
		        VibrationToggle();
		    }
		    else
		    {
		        vibration_butt.SetActive(false);
		    }

			restore_purchase_butt.SetActive(false);
		    w_settings.Show(false);
	    }
    }

    public void NotificationToggle(bool is_toggle = false, int value = -1)
    {
    	if (is_toggle)
    	{
    		if (value == -1)
    		{
	      		if (MyNotifications.is_active < 1)
	      		{
	      			MyNotifications.is_active = 1;
	      		}
	      		else
	      		{
	      			MyNotifications.is_active = 0;
	      		}
	      	}
	      	else
	      	{
	      		MyNotifications.is_active = value;
	      	}

      		Main.SET_SecurePlayersPrefs("is_notifications", MyNotifications.is_active);
      	}

      	if (MyNotifications.is_active == 1)
      	{
			notification_toggle_lamp.material = notification_toggle_mat_a;
      	}
      	else
      	{
			notification_toggle_lamp.material = notification_toggle_mat_na;
			MyNotifications.ClearAll(true);
      	}
    }

    public void TiltToggle(bool is_toggle = false)
    {
    	if (is_toggle) //set from button click
    	{
          	Main.isTiltWithButtons = !Main.isTiltWithButtons;
      		Main.SET_SecurePlayersPrefs("isTiltWithButtons", Main.isTiltWithButtons ? 1 : 0);
      	}

        tilt_icon.material.mainTexture = Main.isTiltWithButtons ? tilt_buttons : tilt_accelerometer;
    }

    public void GameCenterToogle(bool is_toggle = false)
    {
        game_center_toggle.SetActive(false);
    }

    public void GooglePlayServiceToggle(bool is_toggle = false)
    {
		if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
		{
	    	google_play_toggle.SetActive(true);
	    	bool is_google_service_connected = Social.localUser.authenticated;
		  	google_play_toggle_label.text = is_google_service_connected ? Translate.I.DoTranslate("CONNECTED") : Translate.I.DoTranslate("DISCONNECTED");
	      	Color color_temp = google_play_toggle_icon.material.color;
	      	color_temp.a = is_google_service_connected ? 1 : 0.55f;
	      	google_play_toggle_icon.material.color = color_temp;

	      	if(is_toggle && BridgePHP.I != null)
	      	{
	      		if(!is_google_service_connected)
	      		{
		      		BridgePHP.I.SocialLogin();
	      		}
	      		else
	      		{
		      		BridgePHP.I.GooglePlaySignOut();
	      		}
	      	}
	    }
	    else
	    {
	      	google_play_toggle.SetActive(false);
	    }
    }

    public void FacebookToggle(bool is_toggle = false)
    {
    	if (BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
		{
			facebook_toggle.SetActive(true);
			bool is_facebook_connected = FacebookCombo.isSessionValid();
			if (is_toggle)
			{
				if (!is_facebook_connected)
				{
					facebook_controller.LoginForRead();
				}
				else
				{
					facebook_controller.Logout();
					is_facebook_connected = false;
				}
			}
			facebook_toggle_label.text = is_facebook_connected ? Translate.I.DoTranslate("CONNECTED") : Translate.I.DoTranslate("DISCONNECTED");
      		Color facebook_temp = facebook_toggle_icon.material.color;
      		facebook_temp.a = is_facebook_connected ? 1 : 0.55f;
      		facebook_toggle_icon.material.color = facebook_temp;
		}
		else
		{
			facebook_toggle.SetActive(false);
		}
    }

    public void TwitterToggle(bool is_toggle = false)
    {
    	if (BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
		{
			twitter_toggle.SetActive(true);
			bool is_twitter_connected = TwitterCombo.isLoggedIn();
			if (is_toggle)
			{
				if (!is_twitter_connected)
				{
					twitter_controller.Login();
				}
				else
				{
					twitter_controller.Logout();
					is_twitter_connected = false;
				}
			}
			twitter_toggle_label.text = is_twitter_connected ? Translate.I.DoTranslate("CONNECTED") : Translate.I.DoTranslate("DISCONNECTED");
      		Color twitter_temp = twitter_toggle_icon.material.color;
      		twitter_temp.a = is_twitter_connected ? 1 : 0.55f;
      		twitter_toggle_icon.material.color = twitter_temp;
		}
		else
		{
			twitter_toggle.SetActive(false);
		}
    }

    public void GraphicsToggle(bool is_toggle = false)
    {
    	if (is_toggle)
    	{
      		if((int)Main.GraphicsQuality < 2)
      		{
        		Main.GraphicsQuality = (GFX)((int)Main.GraphicsQuality + 1);

        		//for some phones not available option
        		if(SystemInfo.deviceModel.Contains("Galaxy Nexus") && Main.GraphicsQuality == GFX.ULTRA)
		        {
		          Main.GraphicsQuality = GFX.LOW;
		        }
      		}
     	 	else
      		{
        		Main.GraphicsQuality = GFX.LOW;
      	  	}

     	 	//SetPrefs
      		Main.SET_SecurePlayersPrefs("GFX", (int)Main.GraphicsQuality);
      		SetGraphicsSettings(true);

		    //CAMERA
			Camera _cm = Camera.main;
			if (_cm != null)
			{
			    //switch effects
			    VintageFast _vintage = _cm.GetComponent<VintageFast>();
			    if (Main.GraphicsQuality == GFX.ULTRA)
			    {
			        if (_vintage != null)
			        {
			            _vintage.enabled = true;
			        }
			        cam_menu.clearFlags = CameraClearFlags.Depth;
			    }
			    else
			    {
			        cam_menu.clearFlags = CameraClearFlags.Nothing;
			    }
      		}
    	}

    	graphics_quality_label.text = Translate.I.DoTranslate("GFX_" + Main.GraphicsQuality.ToString());
      	if((int)Main.GraphicsQuality < graphics_quality_mats.Length)
      	{
			graphics_quality_icon.material = graphics_quality_mats[(int)Main.GraphicsQuality];
      	}
    }

    private void SetGraphicsSettings(bool is_respawn_car_in_garage)
    {
      switch (Main.GraphicsQuality)
      {
        case GFX.LOW:
          Application.targetFrameRate = 30;
        	break;
        case GFX.HIGH:
          Application.targetFrameRate = 60;
          break;
        case GFX.ULTRA:
          Application.targetFrameRate = 60;
          break;
      }

      if (is_respawn_car_in_garage)
      {
        RespawnCar();
      }
    }

    void FPSToggle(bool is_toggle = false)
    {
    	if (is_toggle)
    	{
          Main.isFPS = !Main.isFPS;

          Main.SET_SecurePlayersPrefs("isFPS", (Main.isFPS ? 1 : 0));

          if (Main.isLogs && !Main.isFPS)
          {
            Main.isLogs = false;
            Main.SET_SecurePlayersPrefs("isLogs", 0);

            if (test_logs != null && test_logs.gameObject.activeSelf)
              test_logs.gameObject.SetActive(false);
          }
      	}

      	if (fps_counter != null)
      	{
        	fps_counter.SetActive(Main.isFPS);
      	}

      	if (fps_toggle_lamp != null)
      	{
        	fps_toggle_lamp.material = Main.isFPS ? notification_toggle_mat_a : notification_toggle_mat_na;
      	}
    }

	public void VibrationToggle(bool is_toggle = false)
    {
    	if (is_toggle)
    	{
      		TouchSense.is_vibro_enabled = !TouchSense.is_vibro_enabled;
      		Main.SET_SecurePlayersPrefs("is_vibro_enabled", TouchSense.is_vibro_enabled ? 0 : 1);
      	}

      	vibration_toggle_lamp.material = TouchSense.is_vibro_enabled ? notification_toggle_mat_a : notification_toggle_mat_na;
    }
	#endregion

	#region Link to Garage
    void ExitToGarage()
    {
        adv_contoller.AdMobHide();
        ResumePause(false);
        if (Screenshoter.I != null)
        {
            Screenshoter.I.StopAnimateElement();
        }
        loader_panel_tasks_block.SetActive(false);
        w_loader.Show(false);
        Main.LoadLevel("garage", true);
    }

    public void StartRaceGo(short lvl_for_multiplayer = -1)
    {
        if (lvl_for_multiplayer > 0)
        {
            Main.current_level = levels[lvl_for_multiplayer];
            Main.current_car_id = Main.current_level.id - 1;
        }
        StartCoroutine(StartRace());
    }

    private IEnumerator StartRace()
    {
        if (Fuel.GetGlobalFuel() > 0)
        {
            if (Main.current_level != null)
            {
                if (!butt_go_attention.activeSelf || is_go_after_attention)
                {
                    butt_go_last_time_clicked = Time.time + 1f;
                    SoundScript.PlaySound(SoundScript.GO);
                    Fuel.I.DecreaseGlobalFuel();
                    yield return new WaitForSeconds(0.7f);

                    loader_panel_tasks_block.SetActive(Main.current_level.tasks.Length == 3);

                    w_loader.Show(false);
                    CheckGravity();
                    Main.LoadLevel(Main.current_level.scene_id, true);

                    Main.AnalyticsLevel(LevelStatus.Start, 0, CarController.is_play_with_ghost, string.Empty, 0);
                }
                else
                {
                    w_bad_car.Show(false);
                    if (Main.I.cars.Length >= Main.current_level.id && Main.current_level.id > 0 && Main.current_level.id <= 8)
                    {
                        recommended_car_name_garage.text = Main.I.cars[Main.current_level.id - 1].name;
                    }
                }
            }
            else
            {
                Main.DebugLogError("PIZDETS s Main.current_level!!!!!!!!!!!!!!!!!!: " + Main.current_level);
            }
        }
        else
        {
            w_fuel_low.Show(false);
            FuelRewardCheckButton();
        }
    }

    private void CheckGravity()
    {
        if (Main.current_level.is_low_gravity)
        {
            Physics.gravity = new Vector3(0f, -6.0F, 0f);
        }
        else if (Physics.gravity.y > -9f)
        {
            Physics.gravity = new Vector3(0F, -9.81f, 0f);
        }
    }

    #endregion
    public void LoadingCircle(bool is_enabled, bool with_block_screen = false)
    {
    	if (loading_circle != null)
		{
			loading_circle.SetActive(is_enabled);
		}
		if (block_screen_bg != null)
		{
			if (is_enabled && with_block_screen)
			{
				block_screen_bg.SetActive(true);
			}
			else
			{
				block_screen_bg.SetActive(false);
			}
		}
    }

    public void ResetProfile(bool is_save_settings, bool is_send_analytics)
    {
        int _rm = Main.GET_SecurePlayersPrefs("rm", 0);
        int isSound = Main.GET_SecurePlayersPrefs("isSound", 0);
        int isMusic = Main.GET_SecurePlayersPrefs("isMusic", 0);
        int _d2 = Main.GET_SecurePlayersPrefs("d2", 0);
		int _d3 = Main.GET_SecurePlayersPrefs("d3", 0);
		int _d4 = Main.GET_SecurePlayersPrefs("d4", 0);
		int _d6 = Main.GET_SecurePlayersPrefs("d6", 0);
		int _d7 = Main.GET_SecurePlayersPrefs("d7", 0);
		int _d8 = Main.GET_SecurePlayersPrefs("d8", 0);
		int _pp4 = Main.GET_SecurePlayersPrefs("pp4", 0);
		int dis_adv = Main.GET_SecurePlayersPrefs("dis_adv", 0);
		int amf = Fuel.I != null ? Fuel.I.GetAdditionalMaxFuel() : 0;

		if (is_send_analytics)
		{
			int lvls_completed_count = 0;
		    foreach (Level item_lvl in levels)
		    {
		        if (!item_lvl.is_random_lvl && item_lvl.GetCurrentPoints() != 0)
		        {
		            lvls_completed_count++;
		        }
		    }
			Main.AnalyticsResetProfile(lvls_completed_count);
		}

		Main.DELETE_ALLPlayerPrefs();

		if (is_save_settings)
		{
			Main.SET_SecurePlayersPrefs("rm", _rm);
			Main.SET_SecurePlayersPrefs("isSound", isSound);
			Main.SET_SecurePlayersPrefs("isMusic", isMusic);
			Main.SET_SecurePlayersPrefs("isTiltWithButtons", Main.isTiltWithButtons ? 1 : 0);
			Main.SET_SecurePlayersPrefs("lang", Translate.lang_id);
			Main.SET_SecurePlayersPrefs("is_notifications", MyNotifications.is_active);
			Main.SET_SecurePlayersPrefs("d2", _d2);
			Main.SET_SecurePlayersPrefs("d3", _d3);
			Main.SET_SecurePlayersPrefs("d4", _d4);
			Main.SET_SecurePlayersPrefs("d6", _d6);
			Main.SET_SecurePlayersPrefs("d7", _d7);
			Main.SET_SecurePlayersPrefs("d8", _d8);
			Main.SET_SecurePlayersPrefs("pp4", _pp4);
			Main.SET_SecurePlayersPrefs("dis_adv", dis_adv);
			Main.SET_SecurePlayersPrefs("amf", amf);
		}

		Main.current_level = null;
	}

	public string GETSaves()
	{
		List<string> player_prefs_keys = new List<string>();

		for (int i = 0; i < achievements.Length; i++)
		{
			string key_name = "a" + i;

			if(achievements[i].status)
			{
				player_prefs_keys.Add(key_name);
			}
			if(achievements[i].count != 0)
			{
				player_prefs_keys.Add(key_name + "c");
			}
		}

		for (int i = 0; i < Main.I.cars.Length; i++) 
		{
			string key_name = "c" + i;

			if(Main.HAS_KeyPlayersPrefs(key_name))
			{
				player_prefs_keys.Add(key_name); //Car
				player_prefs_keys.Add(key_name + "sd"); //Car Skin
				player_prefs_keys.Add(key_name + "hp"); //HP
				player_prefs_keys.Add(key_name + "arm"); //Armor
				player_prefs_keys.Add(key_name + "fuel"); //Fuel
				player_prefs_keys.Add(key_name + "gun"); //Weapon
				player_prefs_keys.Add(key_name + "nit"); //Nitro
				player_prefs_keys.Add(key_name + "wh"); //Wheels
				player_prefs_keys.Add(key_name + "d_0"); //skull
				player_prefs_keys.Add(key_name + "d_1"); //logo
				player_prefs_keys.Add(key_name + "d_2"); //zd
				player_prefs_keys.Add(key_name + "d_3"); //text
			}
		}

		for (int i = 0; i < levels.Length; i++)
		{
			string key_name = "l" + i;
			if (!levels[i].is_random_lvl)
			{
				if(levels[i].current_points > 0)
				{
					player_prefs_keys.Add(key_name);
				}
				if(!levels[i].is_survive)
				{
					player_prefs_keys.Add(key_name + "att");
				}

				if(i != 0) //tutorial do not need data
				{
					player_prefs_keys.Add(key_name + "d"); //lvl is_visited = 1 or not visited = 0
					if (!levels[i].is_survive && levels[i].current_points > 0) //not for time_survive lvls and with current points
					{
						player_prefs_keys.Add(key_name + "t"); //best time
						player_prefs_keys.Add(key_name + "t0"); //best time - Get Upgrades
						player_prefs_keys.Add(key_name + "t1"); //best time - Perfect Driving
						player_prefs_keys.Add(key_name + "t2"); //best time - Time To Spare
					}
					if (levels[i].is_halloween)
					{
						player_prefs_keys.Add(key_name + "p"); //pumpkins
					}
                    if (levels[i].is_transport)
                    {
                        player_prefs_keys.Add(key_name + "c"); //fuel_canisters
					}
				}
			}
		}

		for (int i = 0; i < help_items.Length; i++) 
		{
			if(help_items[i].is_completed)
			{
				player_prefs_keys.Add("h" + i); //help item clicked (status)
			}
		}

		for (int i = 0; i < donate_items.Length; i++) 
		{
			string key_name = donate_items[i].gameObject.name;
			player_prefs_keys.Add(key_name);
		}

		//states
		player_prefs_keys.Add("gf"); //GFX
		player_prefs_keys.Add("co"); //Coins
		player_prefs_keys.Add("rm"); //Rate me counter
		player_prefs_keys.Add("cheat"); //Cheat used
		player_prefs_keys.Add("dis_adv"); //Adv disabled
		player_prefs_keys.Add("amf"); //Additional max fuel
		player_prefs_keys.Add("pp4"); //Promo pack 4

		StringBuilder sb = new StringBuilder("{");
		int count_saved_params = 0;
		for (int i = 0; i < player_prefs_keys.Count; i++) 
		{
			string item_key = player_prefs_keys[i];
			if (Main.HAS_KeyPlayersPrefs(item_key))
			{
		    	int item_value = Main.GET_NormalPlayersPrefsInt(item_key, 0);

	    		if(count_saved_params > 0)
				{
					sb.Append(",");
				}

				sb.Append("\"");
				sb.Append(item_key);
	     		sb.Append("\"");
			    sb.Append(":");
			    sb.Append(item_value.ToString());

			    count_saved_params++;
			}
		}
		sb.Append("}");

		return sb.ToString();
	}

	public void SETSaves(bool is_server)
	{
		if (is_server)
		{
		    //DELETE ALL PROGRESS
		    ResetProfile(true, false);

		    //PARSE AND SAVE PROGRESS
		    foreach (KeyValuePair<string, int> ent in BridgePHP.save_keys_and_values)
		    {
		    	Main.SET_SecurePlayersPrefs(ent.Key, ent.Value);
		    }

		    //UPDATE GUI
		    UpdateAchievements();
		    UpdateHelpItemsStatus();
		    CheckDonateItems();

		    if (Fuel.I != null)
		    {
		        if (!Fuel.is_unlimit)
		        {
		            Fuel.I.FuelUpdate();
		        }
		    }

			if (MyNotifications.is_init)
		    {
		        MyNotifications.ClearAll(true);
		    }

			Main.AnalyticsSyncProfile("Server");
		}
		else
		{
			//go to server - save results
			BridgePHP.is_can_save_lower_progress_to_server = true;
			BridgePHP.I.StartUser(WWW_MODE.SAVE_RESULTS);
		}

		//Clean saves
		BridgePHP.save_keys_and_values.Clear();
	    BridgePHP.save_json = BridgePHP.save_time = string.Empty;
		
		//end of saves analytics
		BridgePHP.is_need_sync_save_progress = false;
		Main.SET_SecurePlayersPrefs("is_first_sync", 1);

		//Close Window
		if (WindowGUI.current != w_logos)
		{
			w_main_menu.Show(false);
		}
	}

	private void ConfirmSaves(bool is_server)
	{
		is_selected_server_save = is_server;

		string text_confirm = Translate.I.DoTranslate(is_server ? "SERVER_CONFIRM" : "DEVICE_CONFIRM");
		Main.SetText(save_confirm_label, text_confirm, 7f);

		w_saves_confirm.Show(false);
	}

	public bool CheckSaveWindow()
	{
		//Show window Choose saves
		//Local zombi_kill, coins and grand_total
		//Server zombi_kill, coins, grand_total and save time

		//if CURRENT_WINDOW is MENU -> STOP MUSIC

		if(BridgePHP.is_need_sync_save_progress)
		{
			int local_zombi_kill = Achievement.GetCount(1);
			int server_zombi_kill = 0;

			local_zombies_kill.text = local_zombi_kill.ToString();
			local_coins.text = GetCoins().ToString();
			local_grand_total.text = Level.GrandTotalPoints(false).ToString();

			server_zombies_kill.text = server_grand_total.text = server_coins.text = "0";

			#region Server save
			if(!string.IsNullOrEmpty(BridgePHP.save_json) && BridgePHP.save_json.Length > 5)
			{
				try 
		        {
		            BridgePHP.save_keys_and_values = JsonReader.Deserialize<Dictionary<string, int>>(BridgePHP.save_json);

		            if (BridgePHP.save_keys_and_values.ContainsKey("a1c"))
		            {
		                server_zombi_kill = BridgePHP.save_keys_and_values["a1c"];
		                server_zombies_kill.text = server_zombi_kill.ToString();
		            }
		            if (BridgePHP.save_keys_and_values.ContainsKey("co"))
		            {
		                server_coins.text = BridgePHP.save_keys_and_values["co"].ToString();
		            }

		            server_save_time.text = BridgePHP.save_time;

		            int calc_grand_total = 0;
		            for (int i = 0; i <= 8; i++) 
		            {
		              if (BridgePHP.save_keys_and_values.ContainsKey("l" + i))
		              {
		                calc_grand_total += BridgePHP.save_keys_and_values["l" + i];
		              }
		            }
		            server_grand_total.text = calc_grand_total.ToString();           
		        }
		        catch (Exception _e)
		        {
		            Main.DebugLogError("Error in SETSaves: " + _e.Message);
		        }
			}
			#endregion

			//Enable and select button
			if (local_zombi_kill != server_zombi_kill)
			{
				Color32 _def_yellow = new Color32(215, 245, 210, 255);

				if (server_zombi_kill > local_zombi_kill)
				{
					server_button.material.color = _def_yellow;
					local_button.material.color = Color.white;

		            if (IsGamepadAvailable())
		            {
		                JoystickSetNextButton(server_button.gameObject);
		            }
				}
				else if (local_zombi_kill > server_zombi_kill)
				{
					local_button.material.color = _def_yellow;
					server_button.material.color = Color.white;

		            if (IsGamepadAvailable())
		            {
		                JoystickSetNextButton(local_button.gameObject);
		            }
				}
			}
			else //no need to save (same as best results)
			{
				server_button.material.color = local_button.material.color = Color.white;
			}

	        if (WindowGUI.current == w_main_menu && SoundScript.MenuMusic.isPlaying)
	        {
	          	SoundScript.MenuMusic.Stop();
	        }

			w_saves.Show(false);

			return true;
		}
		return false;
	}

	private void UseCheat()
	{
		is_cheat_used = true;
		Main.SET_SecurePlayersPrefs("cheat", 1);
	}

	private void UpdateCaptureVideoButton()
	{
		Renderer capture_video_ren = capture_video.GetComponent<Renderer>();
		if (capture_video_ren != null)
		{
			capture_video_ren.material = Main.isCaptureVideo ? capture_video_on : capture_video_off;
		}
	}

	private void EnableLogs()
	{
		Main.isLogs = true;
		Main.SET_SecurePlayersPrefs("isLogs", 1);
		Main.DebugLog("isLogs enabled.");
		if (CarController.I != null)
		{
			CarController.I.ShowHint("isLogs enabled!", HintType.big_top);
		}
	}

	public void ShowRestorePurchasesWindow(bool success)
	{
		if (!w_saves.gameObject.activeSelf && !w_saves_confirm.gameObject.activeSelf && is_garage)
		{
			//Show "RestoreSuccessfull"
			string text_restore = success ? Translate.I.DoTranslate("RESTORE_PURCHASES_OK") : Translate.I.DoTranslate("RESTORE_PURCHASES_FAIL");
			Main.SetText(w_restore_purchases_label, text_restore, 8f);

			w_restore_purchases.Show(false);
		}
	}

    public void ShowMultiplayerWindow(bool is_first_screen)
    {
        multiplayer_screen_1.SetActive(is_first_screen);
        multiplayer_screen_levels.SetActive(false);
        if (!is_first_screen)
        {
          multiplayer_logs.text = "Очікування гравців...";
        }
        
        if (WindowGUI.current != w_multiplayer)
        {
            w_multiplayer.Show(false);
        }
    }

    public void CheckForSpecialPacks()
    {
        foreach (Level lvl in levels)
        {
            if (lvl.id == 1)
            {
                if (lvl.GetCurrentPoints() == 0 && !Main.HAS_KeyPlayersPrefs("d6") && lvl.GetAttempts() >= 3)
                {
                    is_starter_pack = true;
                }
            }
            else if (lvl.id == 3)
            {
                if (lvl.GetCurrentPoints() == 0 && lvl.GetAttempts() >= 2 && !Main.HAS_KeyPlayersPrefs("d7"))
                {
                    is_special_pack_2 = true;
                }
                break;
            }
        }
    }
}
