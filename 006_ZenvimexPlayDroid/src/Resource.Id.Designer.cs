#pragma warning disable 1591

namespace Zenvimex.Play.Droid {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		public partial class Id {
			
			// aapt resource value: 0x7f0c00b5
			public const int ChannelImage = 2131493045;
			
			// aapt resource value: 0x7f0c0001
			public const int ClickTarget1 = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int ClickTarget2 = 2131492866;
			
			// aapt resource value: 0x7f0c0074
			public const int Content = 2131492980;
			
			// aapt resource value: 0x7f0c0075
			public const int IconOnLeft = 2131492981;
			
			// aapt resource value: 0x7f0c0076
			public const int IconOnRight = 2131492982;
			
			// aapt resource value: 0x7f0c0077
			public const int ImageOnly = 2131492983;
			
			// aapt resource value: 0x7f0c000b
			public const int MvxBindingTagUnique = 2131492875;
			
			// aapt resource value: 0x7f0c000a
			public const int RootPageView = 2131492874;
			
			// aapt resource value: 0x7f0c0078
			public const int Title = 2131492984;
			
			// aapt resource value: 0x7f0c01a2
			public const int action0 = 2131493282;
			
			// aapt resource value: 0x7f0c014f
			public const int actionIcon = 2131493199;
			
			// aapt resource value: 0x7f0c00a0
			public const int action_bar = 2131493024;
			
			// aapt resource value: 0x7f0c001d
			public const int action_bar_activity_content = 2131492893;
			
			// aapt resource value: 0x7f0c009f
			public const int action_bar_container = 2131493023;
			
			// aapt resource value: 0x7f0c009b
			public const int action_bar_root = 2131493019;
			
			// aapt resource value: 0x7f0c001e
			public const int action_bar_spinner = 2131492894;
			
			// aapt resource value: 0x7f0c007e
			public const int action_bar_subtitle = 2131492990;
			
			// aapt resource value: 0x7f0c007d
			public const int action_bar_title = 2131492989;
			
			// aapt resource value: 0x7f0c0200
			public const int action_button = 2131493376;
			
			// aapt resource value: 0x7f0c019f
			public const int action_container = 2131493279;
			
			// aapt resource value: 0x7f0c00a1
			public const int action_context_bar = 2131493025;
			
			// aapt resource value: 0x7f0c01a6
			public const int action_divider = 2131493286;
			
			// aapt resource value: 0x7f0c0118
			public const int action_fragment = 2131493144;
			
			// aapt resource value: 0x7f0c0117
			public const int action_fragment_background = 2131493143;
			
			// aapt resource value: 0x7f0c0116
			public const int action_fragment_root = 2131493142;
			
			// aapt resource value: 0x7f0c01a0
			public const int action_image = 2131493280;
			
			// aapt resource value: 0x7f0c001f
			public const int action_menu_divider = 2131492895;
			
			// aapt resource value: 0x7f0c0020
			public const int action_menu_presenter = 2131492896;
			
			// aapt resource value: 0x7f0c009d
			public const int action_mode_bar = 2131493021;
			
			// aapt resource value: 0x7f0c009c
			public const int action_mode_bar_stub = 2131493020;
			
			// aapt resource value: 0x7f0c007f
			public const int action_mode_close_button = 2131492991;
			
			// aapt resource value: 0x7f0c01a1
			public const int action_text = 2131493281;
			
			// aapt resource value: 0x7f0c01ae
			public const int actions = 2131493294;
			
			// aapt resource value: 0x7f0c006f
			public const int activated = 2131492975;
			
			// aapt resource value: 0x7f0c0080
			public const int activity_chooser_view_content = 2131492992;
			
			// aapt resource value: 0x7f0c005f
			public const int @add = 2131492959;
			
			// aapt resource value: 0x7f0c00bc
			public const int airtime = 2131493052;
			
			// aapt resource value: 0x7f0c0094
			public const int alertTitle = 2131493012;
			
			// aapt resource value: 0x7f0c0048
			public const int all = 2131492936;
			
			// aapt resource value: 0x7f0c00c1
			public const int allowed_image = 2131493057;
			
			// aapt resource value: 0x7f0c0064
			public const int always = 2131492964;
			
			// aapt resource value: 0x7f0c003c
			public const int anytime_menu_item = 2131492924;
			
			// aapt resource value: 0x7f0c00af
			public const int anytime_root = 2131493039;
			
			// aapt resource value: 0x7f0c0147
			public const int background = 2131493191;
			
			// aapt resource value: 0x7f0c0129
			public const int background_container = 2131493161;
			
			// aapt resource value: 0x7f0c0209
			public const int background_image = 2131493385;
			
			// aapt resource value: 0x7f0c020f
			public const int background_imagein = 2131493391;
			
			// aapt resource value: 0x7f0c020e
			public const int background_imageout = 2131493390;
			
			// aapt resource value: 0x7f0c00b8
			public const int badge = 2131493048;
			
			// aapt resource value: 0x7f0c0141
			public const int bar1 = 2131493185;
			
			// aapt resource value: 0x7f0c0142
			public const int bar2 = 2131493186;
			
			// aapt resource value: 0x7f0c0143
			public const int bar3 = 2131493187;
			
			// aapt resource value: 0x7f0c0061
			public const int beginning = 2131492961;
			
			// aapt resource value: 0x7f0c01b5
			public const int big_prompt = 2131493301;
			
			// aapt resource value: 0x7f0c00d8
			public const int blocked_message = 2131493080;
			
			// aapt resource value: 0x7f0c0069
			public const int bottom = 2131492969;
			
			// aapt resource value: 0x7f0c013e
			public const int bottom_spacer = 2131493182;
			
			// aapt resource value: 0x7f0c00e4
			public const int browse_container_dock = 2131493092;
			
			// aapt resource value: 0x7f0c00e2
			public const int browse_dummy = 2131493090;
			
			// aapt resource value: 0x7f0c00e3
			public const int browse_frame = 2131493091;
			
			// aapt resource value: 0x7f0c015d
			public const int browse_grid = 2131493213;
			
			// aapt resource value: 0x7f0c015f
			public const int browse_grid_dock = 2131493215;
			
			// aapt resource value: 0x7f0c011a
			public const int browse_headers = 2131493146;
			
			// aapt resource value: 0x7f0c00e6
			public const int browse_headers_dock = 2131493094;
			
			// aapt resource value: 0x7f0c0119
			public const int browse_headers_root = 2131493145;
			
			// aapt resource value: 0x7f0c00e7
			public const int browse_title_group = 2131493095;
			
			// aapt resource value: 0x7f0c0040
			public const int button = 2131492928;
			
			// aapt resource value: 0x7f0c0087
			public const int buttonPanel = 2131492999;
			
			// aapt resource value: 0x7f0c012e
			public const int button_start = 2131493166;
			
			// aapt resource value: 0x7f0c01a3
			public const int cancel_action = 2131493283;
			
			// aapt resource value: 0x7f0c01d1
			public const int cancel_next_episode_action = 2131493329;
			
			// aapt resource value: 0x7f0c0041
			public const int carousel = 2131492929;
			
			// aapt resource value: 0x7f0c00b0
			public const int carousels = 2131493040;
			
			// aapt resource value: 0x7f0c00d1
			public const int cc_icon = 2131493073;
			
			// aapt resource value: 0x7f0c01e2
			public const int changepin_settings_view = 2131493346;
			
			// aapt resource value: 0x7f0c00ce
			public const int channel_image = 2131493070;
			
			// aapt resource value: 0x7f0c016b
			public const int channel_list = 2131493227;
			
			// aapt resource value: 0x7f0c0097
			public const int checkbox = 2131493015;
			
			// aapt resource value: 0x7f0c01ab
			public const int chronometer = 2131493291;
			
			// aapt resource value: 0x7f0c00c0
			public const int classification_image = 2131493056;
			
			// aapt resource value: 0x7f0c01e1
			public const int classification_list = 2131493345;
			
			// aapt resource value: 0x7f0c01b6
			public const int close_button = 2131493302;
			
			// aapt resource value: 0x7f0c0164
			public const int closed_captions = 2131493220;
			
			// aapt resource value: 0x7f0c01e9
			public const int closed_captions_message = 2131493353;
			
			// aapt resource value: 0x7f0c01e8
			public const int closed_captions_settings_button = 2131493352;
			
			// aapt resource value: 0x7f0c0065
			public const int collapseActionView = 2131492965;
			
			// aapt resource value: 0x7f0c0042
			public const int colored = 2131492930;
			
			// aapt resource value: 0x7f0c0132
			public const int column = 2131493170;
			
			// aapt resource value: 0x7f0c0150
			public const int container_list = 2131493200;
			
			// aapt resource value: 0x7f0c008a
			public const int contentPanel = 2131493002;
			
			// aapt resource value: 0x7f0c012b
			public const int content_container = 2131493163;
			
			// aapt resource value: 0x7f0c0115
			public const int content_fragment = 2131493141;
			
			// aapt resource value: 0x7f0c0003
			public const int content_frame = 2131492867;
			
			// aapt resource value: 0x7f0c01fc
			public const int content_image = 2131493372;
			
			// aapt resource value: 0x7f0c011f
			public const int content_text = 2131493151;
			
			// aapt resource value: 0x7f0c00e8
			public const int control_bar = 2131493096;
			
			// aapt resource value: 0x7f0c0139
			public const int controls_card = 2131493177;
			
			// aapt resource value: 0x7f0c013a
			public const int controls_card_right_panel = 2131493178;
			
			// aapt resource value: 0x7f0c0135
			public const int controls_container = 2131493173;
			
			// aapt resource value: 0x7f0c013c
			public const int controls_dock = 2131493180;
			
			// aapt resource value: 0x7f0c0137
			public const int current_time = 2131493175;
			
			// aapt resource value: 0x7f0c0091
			public const int custom = 2131493009;
			
			// aapt resource value: 0x7f0c0090
			public const int customPanel = 2131493008;
			
			// aapt resource value: 0x7f0c00c2
			public const int data_usage_item_tile = 2131493058;
			
			// aapt resource value: 0x7f0c01e5
			public const int data_usage_list = 2131493349;
			
			// aapt resource value: 0x7f0c009e
			public const int decor_content_parent = 2131493022;
			
			// aapt resource value: 0x7f0c0083
			public const int default_activity_button = 2131492995;
			
			// aapt resource value: 0x7f0c0123
			public const int description = 2131493155;
			
			// aapt resource value: 0x7f0c013b
			public const int description_dock = 2131493179;
			
			// aapt resource value: 0x7f0c0005
			public const int detail_frame = 2131492869;
			
			// aapt resource value: 0x7f0c00ef
			public const int details_background_view = 2131493103;
			
			// aapt resource value: 0x7f0c00f0
			public const int details_fragment_root = 2131493104;
			
			// aapt resource value: 0x7f0c00f2
			public const int details_frame = 2131493106;
			
			// aapt resource value: 0x7f0c00f3
			public const int details_overview = 2131493107;
			
			// aapt resource value: 0x7f0c00f7
			public const int details_overview_actions = 2131493111;
			
			// aapt resource value: 0x7f0c00fb
			public const int details_overview_actions_background = 2131493115;
			
			// aapt resource value: 0x7f0c00f6
			public const int details_overview_description = 2131493110;
			
			// aapt resource value: 0x7f0c00f4
			public const int details_overview_image = 2131493108;
			
			// aapt resource value: 0x7f0c00f5
			public const int details_overview_right_panel = 2131493109;
			
			// aapt resource value: 0x7f0c00fa
			public const int details_root = 2131493114;
			
			// aapt resource value: 0x7f0c00f1
			public const int details_rows_dock = 2131493105;
			
			// aapt resource value: 0x7f0c0054
			public const int disableHome = 2131492948;
			
			// aapt resource value: 0x7f0c00cb
			public const int dismiss = 2131493067;
			
			// aapt resource value: 0x7f0c01f9
			public const int divider_bottom = 2131493369;
			
			// aapt resource value: 0x7f0c01f8
			public const int divider_top = 2131493368;
			
			// aapt resource value: 0x7f0c0007
			public const int drawerButton = 2131492871;
			
			// aapt resource value: 0x7f0c00ed
			public const int dummy = 2131493101;
			
			// aapt resource value: 0x7f0c0162
			public const int duration = 2131493218;
			
			// aapt resource value: 0x7f0c00d3
			public const int duration_size = 2131493075;
			
			// aapt resource value: 0x7f0c00a2
			public const int edit_query = 2131493026;
			
			// aapt resource value: 0x7f0c01da
			public const int email = 2131493338;
			
			// aapt resource value: 0x7f0c0045
			public const int empty = 2131492933;
			
			// aapt resource value: 0x7f0c0062
			public const int end = 2131492962;
			
			// aapt resource value: 0x7f0c01b3
			public const int end_padder = 2131493299;
			
			// aapt resource value: 0x7f0c0207
			public const int episode_list = 2131493383;
			
			// aapt resource value: 0x7f0c01d8
			public const int episodes = 2131493336;
			
			// aapt resource value: 0x7f0c0201
			public const int episodes_button = 2131493377;
			
			// aapt resource value: 0x7f0c0205
			public const int episodes_title = 2131493381;
			
			// aapt resource value: 0x7f0c00cd
			public const int error = 2131493069;
			
			// aapt resource value: 0x7f0c00f9
			public const int error_frame = 2131493113;
			
			// aapt resource value: 0x7f0c000c
			public const int exo_artwork = 2131492876;
			
			// aapt resource value: 0x7f0c000d
			public const int exo_content_frame = 2131492877;
			
			// aapt resource value: 0x7f0c000e
			public const int exo_controller = 2131492878;
			
			// aapt resource value: 0x7f0c000f
			public const int exo_controller_placeholder = 2131492879;
			
			// aapt resource value: 0x7f0c0010
			public const int exo_duration = 2131492880;
			
			// aapt resource value: 0x7f0c0011
			public const int exo_ffwd = 2131492881;
			
			// aapt resource value: 0x7f0c0012
			public const int exo_next = 2131492882;
			
			// aapt resource value: 0x7f0c0013
			public const int exo_overlay = 2131492883;
			
			// aapt resource value: 0x7f0c0014
			public const int exo_pause = 2131492884;
			
			// aapt resource value: 0x7f0c0015
			public const int exo_play = 2131492885;
			
			// aapt resource value: 0x7f0c0016
			public const int exo_position = 2131492886;
			
			// aapt resource value: 0x7f0c0017
			public const int exo_prev = 2131492887;
			
			// aapt resource value: 0x7f0c0018
			public const int exo_progress = 2131492888;
			
			// aapt resource value: 0x7f0c0019
			public const int exo_repeat_toggle = 2131492889;
			
			// aapt resource value: 0x7f0c001a
			public const int exo_rew = 2131492890;
			
			// aapt resource value: 0x7f0c001b
			public const int exo_shutter = 2131492891;
			
			// aapt resource value: 0x7f0c001c
			public const int exo_subtitles = 2131492892;
			
			// aapt resource value: 0x7f0c0081
			public const int expand_activities_button = 2131492993;
			
			// aapt resource value: 0x7f0c0096
			public const int expanded_menu = 2131493014;
			
			// aapt resource value: 0x7f0c0071
			public const int extra = 2131492977;
			
			// aapt resource value: 0x7f0c011e
			public const int extra_badge = 2131493150;
			
			// aapt resource value: 0x7f0c011b
			public const int fade_out_edge = 2131493147;
			
			// aapt resource value: 0x7f0c01db
			public const int feedback = 2131493339;
			
			// aapt resource value: 0x7f0c01d9
			public const int feedback_settings_view = 2131493337;
			
			// aapt resource value: 0x7f0c004b
			public const int fill = 2131492939;
			
			// aapt resource value: 0x7f0c004c
			public const int fit = 2131492940;
			
			// aapt resource value: 0x7f0c004d
			public const int fixed_height = 2131492941;
			
			// aapt resource value: 0x7f0c004e
			public const int fixed_width = 2131492942;
			
			// aapt resource value: 0x7f0c012f
			public const int foreground_container = 2131493167;
			
			// aapt resource value: 0x7f0c01c6
			public const int forgot_pin_button = 2131493318;
			
			// aapt resource value: 0x7f0c015e
			public const int grid_frame = 2131493214;
			
			// aapt resource value: 0x7f0c00fe
			public const int guidance_breadcrumb = 2131493118;
			
			// aapt resource value: 0x7f0c00fc
			public const int guidance_container = 2131493116;
			
			// aapt resource value: 0x7f0c0100
			public const int guidance_description = 2131493120;
			
			// aapt resource value: 0x7f0c00fd
			public const int guidance_icon = 2131493117;
			
			// aapt resource value: 0x7f0c00ff
			public const int guidance_title = 2131493119;
			
			// aapt resource value: 0x7f0c0109
			public const int guidedactions_activator_item = 2131493129;
			
			// aapt resource value: 0x7f0c0103
			public const int guidedactions_content = 2131493123;
			
			// aapt resource value: 0x7f0c0110
			public const int guidedactions_content2 = 2131493136;
			
			// aapt resource value: 0x7f0c010a
			public const int guidedactions_item_checkmark = 2131493130;
			
			// aapt resource value: 0x7f0c010d
			public const int guidedactions_item_chevron = 2131493133;
			
			// aapt resource value: 0x7f0c010b
			public const int guidedactions_item_content = 2131493131;
			
			// aapt resource value: 0x7f0c010c
			public const int guidedactions_item_description = 2131493132;
			
			// aapt resource value: 0x7f0c0107
			public const int guidedactions_item_icon = 2131493127;
			
			// aapt resource value: 0x7f0c0108
			public const int guidedactions_item_title = 2131493128;
			
			// aapt resource value: 0x7f0c0104
			public const int guidedactions_list = 2131493124;
			
			// aapt resource value: 0x7f0c0111
			public const int guidedactions_list2 = 2131493137;
			
			// aapt resource value: 0x7f0c0102
			public const int guidedactions_list_background = 2131493122;
			
			// aapt resource value: 0x7f0c010f
			public const int guidedactions_list_background2 = 2131493135;
			
			// aapt resource value: 0x7f0c0101
			public const int guidedactions_root = 2131493121;
			
			// aapt resource value: 0x7f0c010e
			public const int guidedactions_root2 = 2131493134;
			
			// aapt resource value: 0x7f0c0106
			public const int guidedactions_sub_list = 2131493126;
			
			// aapt resource value: 0x7f0c0105
			public const int guidedactions_sub_list_background = 2131493125;
			
			// aapt resource value: 0x7f0c0112
			public const int guidedstep_background = 2131493138;
			
			// aapt resource value: 0x7f0c0114
			public const int guidedstep_background_view_root = 2131493140;
			
			// aapt resource value: 0x7f0c0113
			public const int guidedstep_root = 2131493139;
			
			// aapt resource value: 0x7f0c00d0
			public const int hc_icon = 2131493072;
			
			// aapt resource value: 0x7f0c01dd
			public const int help_settings_view = 2131493341;
			
			// aapt resource value: 0x7f0c00de
			public const int hide_input = 2131493086;
			
			// aapt resource value: 0x7f0c0173
			public const int hide_password = 2131493235;
			
			// aapt resource value: 0x7f0c0021
			public const int home = 2131492897;
			
			// aapt resource value: 0x7f0c0055
			public const int homeAsUp = 2131492949;
			
			// aapt resource value: 0x7f0c00da
			public const int home_loading_overlay = 2131493082;
			
			// aapt resource value: 0x7f0c003a
			public const int home_menu_item = 2131492922;
			
			// aapt resource value: 0x7f0c00d9
			public const int home_root = 2131493081;
			
			// aapt resource value: 0x7f0c0122
			public const int hovercard_panel = 2131493154;
			
			// aapt resource value: 0x7f0c0085
			public const int icon = 2131492997;
			
			// aapt resource value: 0x7f0c01af
			public const int icon_group = 2131493295;
			
			// aapt resource value: 0x7f0c0066
			public const int ifRoom = 2131492966;
			
			// aapt resource value: 0x7f0c0082
			public const int image = 2131492994;
			
			// aapt resource value: 0x7f0c0072
			public const int info = 2131492978;
			
			// aapt resource value: 0x7f0c006b
			public const int infoOver = 2131492971;
			
			// aapt resource value: 0x7f0c006c
			public const int infoUnder = 2131492972;
			
			// aapt resource value: 0x7f0c006d
			public const int infoUnderWithExtra = 2131492973;
			
			// aapt resource value: 0x7f0c011d
			public const int info_field = 2131493149;
			
			// aapt resource value: 0x7f0c0124
			public const int initial = 2131493156;
			
			// aapt resource value: 0x7f0c00dd
			public const int input = 2131493085;
			
			// aapt resource value: 0x7f0c00dc
			public const int input_block = 2131493084;
			
			// aapt resource value: 0x7f0c00df
			public const int input_loading_indicator = 2131493087;
			
			// aapt resource value: 0x7f0c0039
			public const int item_touch_helper_previous_elevation = 2131492921;
			
			// aapt resource value: 0x7f0c019a
			public const int kids_logo = 2131493274;
			
			// aapt resource value: 0x7f0c003d
			public const int kids_menu_item = 2131492925;
			
			// aapt resource value: 0x7f0c00e0
			public const int kids_root = 2131493088;
			
			// aapt resource value: 0x7f0c00e9
			public const int label = 2131493097;
			
			// aapt resource value: 0x7f0c00e1
			public const int lb_action_button = 2131493089;
			
			// aapt resource value: 0x7f0c0026
			public const int lb_control_closed_captioning = 2131492902;
			
			// aapt resource value: 0x7f0c0027
			public const int lb_control_fast_forward = 2131492903;
			
			// aapt resource value: 0x7f0c0028
			public const int lb_control_fast_rewind = 2131492904;
			
			// aapt resource value: 0x7f0c0029
			public const int lb_control_high_quality = 2131492905;
			
			// aapt resource value: 0x7f0c002a
			public const int lb_control_more_actions = 2131492906;
			
			// aapt resource value: 0x7f0c002b
			public const int lb_control_picture_in_picture = 2131492907;
			
			// aapt resource value: 0x7f0c002c
			public const int lb_control_play_pause = 2131492908;
			
			// aapt resource value: 0x7f0c002d
			public const int lb_control_repeat = 2131492909;
			
			// aapt resource value: 0x7f0c002e
			public const int lb_control_shuffle = 2131492910;
			
			// aapt resource value: 0x7f0c002f
			public const int lb_control_skip_next = 2131492911;
			
			// aapt resource value: 0x7f0c0030
			public const int lb_control_skip_previous = 2131492912;
			
			// aapt resource value: 0x7f0c0031
			public const int lb_control_thumbs_down = 2131492913;
			
			// aapt resource value: 0x7f0c0032
			public const int lb_control_thumbs_up = 2131492914;
			
			// aapt resource value: 0x7f0c00ec
			public const int lb_details_description_body = 2131493100;
			
			// aapt resource value: 0x7f0c00eb
			public const int lb_details_description_subtitle = 2131493099;
			
			// aapt resource value: 0x7f0c00ea
			public const int lb_details_description_title = 2131493098;
			
			// aapt resource value: 0x7f0c0033
			public const int lb_focus_animator = 2131492915;
			
			// aapt resource value: 0x7f0c0034
			public const int lb_guidedstep_background = 2131492916;
			
			// aapt resource value: 0x7f0c0035
			public const int lb_parallax_source = 2131492917;
			
			// aapt resource value: 0x7f0c0156
			public const int lb_results_frame = 2131493206;
			
			// aapt resource value: 0x7f0c0144
			public const int lb_row_container_header_dock = 2131493188;
			
			// aapt resource value: 0x7f0c0157
			public const int lb_search_bar = 2131493207;
			
			// aapt resource value: 0x7f0c0153
			public const int lb_search_bar_badge = 2131493203;
			
			// aapt resource value: 0x7f0c0152
			public const int lb_search_bar_items = 2131493202;
			
			// aapt resource value: 0x7f0c0151
			public const int lb_search_bar_speech_orb = 2131493201;
			
			// aapt resource value: 0x7f0c0155
			public const int lb_search_frame = 2131493205;
			
			// aapt resource value: 0x7f0c0154
			public const int lb_search_text_editor = 2131493204;
			
			// aapt resource value: 0x7f0c015a
			public const int lb_shadow_focused = 2131493210;
			
			// aapt resource value: 0x7f0c0036
			public const int lb_shadow_impl = 2131492918;
			
			// aapt resource value: 0x7f0c0159
			public const int lb_shadow_normal = 2131493209;
			
			// aapt resource value: 0x7f0c0037
			public const int lb_slide_transition_value = 2131492919;
			
			// aapt resource value: 0x7f0c007a
			public const int left = 2131492986;
			
			// aapt resource value: 0x7f0c017b
			public const int left_indicator = 2131493243;
			
			// aapt resource value: 0x7f0c01f5
			public const int left_settings_focus = 2131493365;
			
			// aapt resource value: 0x7f0c01b0
			public const int line1 = 2131493296;
			
			// aapt resource value: 0x7f0c00bf
			public const int line3 = 2131493055;
			
			// aapt resource value: 0x7f0c0051
			public const int listMode = 2131492945;
			
			// aapt resource value: 0x7f0c0084
			public const int list_item = 2131492996;
			
			// aapt resource value: 0x7f0c0043
			public const int live = 2131492931;
			
			// aapt resource value: 0x7f0c003b
			public const int live_menu_item = 2131492923;
			
			// aapt resource value: 0x7f0c016e
			public const int live_offset = 2131493230;
			
			// aapt resource value: 0x7f0c0165
			public const int live_view = 2131493221;
			
			// aapt resource value: 0x7f0c00b1
			public const int loading_overlay = 2131493041;
			
			// aapt resource value: 0x7f0c00b7
			public const int lock_icon = 2131493047;
			
			// aapt resource value: 0x7f0c00bb
			public const int lock_overlay = 2131493051;
			
			// aapt resource value: 0x7f0c0175
			public const int login_loading_indicator = 2131493237;
			
			// aapt resource value: 0x7f0c0130
			public const int logo = 2131493168;
			
			// aapt resource value: 0x7f0c0073
			public const int main = 2131492979;
			
			// aapt resource value: 0x7f0c006e
			public const int mainOnly = 2131492974;
			
			// aapt resource value: 0x7f0c011c
			public const int main_image = 2131493148;
			
			// aapt resource value: 0x7f0c017a
			public const int main_loading_indicator = 2131493242;
			
			// aapt resource value: 0x7f0c01f2
			public const int manage_channels_button = 2131493362;
			
			// aapt resource value: 0x7f0c01f3
			public const int manage_channels_message = 2131493363;
			
			// aapt resource value: 0x7f0c0004
			public const int master_frame = 2131492868;
			
			// aapt resource value: 0x7f0c0046
			public const int match = 2131492934;
			
			// aapt resource value: 0x7f0c0079
			public const int maxLines = 2131492985;
			
			// aapt resource value: 0x7f0c014e
			public const int mediaItemActionsContainer = 2131493198;
			
			// aapt resource value: 0x7f0c014a
			public const int mediaItemDetails = 2131493194;
			
			// aapt resource value: 0x7f0c014d
			public const int mediaItemDuration = 2131493197;
			
			// aapt resource value: 0x7f0c014c
			public const int mediaItemName = 2131493196;
			
			// aapt resource value: 0x7f0c014b
			public const int mediaItemNumberViewFlipper = 2131493195;
			
			// aapt resource value: 0x7f0c0149
			public const int mediaItemRow = 2131493193;
			
			// aapt resource value: 0x7f0c0127
			public const int mediaListHeader = 2131493159;
			
			// aapt resource value: 0x7f0c0148
			public const int mediaRowSelector = 2131493192;
			
			// aapt resource value: 0x7f0c0146
			public const int mediaRowSeparator = 2131493190;
			
			// aapt resource value: 0x7f0c01a5
			public const int media_actions = 2131493285;
			
			// aapt resource value: 0x7f0c016f
			public const int menu_back_hint = 2131493231;
			
			// aapt resource value: 0x7f0c00c9
			public const int message = 2131493065;
			
			// aapt resource value: 0x7f0c0167
			public const int message_slate = 2131493223;
			
			// aapt resource value: 0x7f0c0161
			public const int meta_data = 2131493217;
			
			// aapt resource value: 0x7f0c01fe
			public const int metadata = 2131493374;
			
			// aapt resource value: 0x7f0c0063
			public const int middle = 2131492963;
			
			// aapt resource value: 0x7f0c0136
			public const int more_actions_dock = 2131493174;
			
			// aapt resource value: 0x7f0c018c
			public const int mr_art = 2131493260;
			
			// aapt resource value: 0x7f0c0181
			public const int mr_chooser_list = 2131493249;
			
			// aapt resource value: 0x7f0c0184
			public const int mr_chooser_route_desc = 2131493252;
			
			// aapt resource value: 0x7f0c0182
			public const int mr_chooser_route_icon = 2131493250;
			
			// aapt resource value: 0x7f0c0183
			public const int mr_chooser_route_name = 2131493251;
			
			// aapt resource value: 0x7f0c0180
			public const int mr_chooser_title = 2131493248;
			
			// aapt resource value: 0x7f0c0189
			public const int mr_close = 2131493257;
			
			// aapt resource value: 0x7f0c018f
			public const int mr_control_divider = 2131493263;
			
			// aapt resource value: 0x7f0c0195
			public const int mr_control_playback_ctrl = 2131493269;
			
			// aapt resource value: 0x7f0c0198
			public const int mr_control_subtitle = 2131493272;
			
			// aapt resource value: 0x7f0c0197
			public const int mr_control_title = 2131493271;
			
			// aapt resource value: 0x7f0c0196
			public const int mr_control_title_container = 2131493270;
			
			// aapt resource value: 0x7f0c018a
			public const int mr_custom_control = 2131493258;
			
			// aapt resource value: 0x7f0c018b
			public const int mr_default_control = 2131493259;
			
			// aapt resource value: 0x7f0c0186
			public const int mr_dialog_area = 2131493254;
			
			// aapt resource value: 0x7f0c0185
			public const int mr_expandable_area = 2131493253;
			
			// aapt resource value: 0x7f0c0199
			public const int mr_group_expand_collapse = 2131493273;
			
			// aapt resource value: 0x7f0c018d
			public const int mr_media_main_control = 2131493261;
			
			// aapt resource value: 0x7f0c0188
			public const int mr_name = 2131493256;
			
			// aapt resource value: 0x7f0c018e
			public const int mr_playback_control = 2131493262;
			
			// aapt resource value: 0x7f0c0187
			public const int mr_title_bar = 2131493255;
			
			// aapt resource value: 0x7f0c0190
			public const int mr_volume_control = 2131493264;
			
			// aapt resource value: 0x7f0c0191
			public const int mr_volume_group_list = 2131493265;
			
			// aapt resource value: 0x7f0c0193
			public const int mr_volume_item_icon = 2131493267;
			
			// aapt resource value: 0x7f0c0194
			public const int mr_volume_slider = 2131493268;
			
			// aapt resource value: 0x7f0c005a
			public const int multiply = 2131492954;
			
			// aapt resource value: 0x7f0c0006
			public const int navBarTitle = 2131492870;
			
			// aapt resource value: 0x7f0c0178
			public const int navbar = 2131493240;
			
			// aapt resource value: 0x7f0c0008
			public const int navbarLogo = 2131492872;
			
			// aapt resource value: 0x7f0c0177
			public const int navigation_bar = 2131493239;
			
			// aapt resource value: 0x7f0c012c
			public const int navigator_container = 2131493164;
			
			// aapt resource value: 0x7f0c020c
			public const int negative_button = 2131493388;
			
			// aapt resource value: 0x7f0c0067
			public const int never = 2131492967;
			
			// aapt resource value: 0x7f0c01c8
			public const int next_episode = 2131493320;
			
			// aapt resource value: 0x7f0c01d0
			public const int next_episode_action = 2131493328;
			
			// aapt resource value: 0x7f0c01cc
			public const int next_episode_image = 2131493324;
			
			// aapt resource value: 0x7f0c01cb
			public const int next_episode_overlay = 2131493323;
			
			// aapt resource value: 0x7f0c01cd
			public const int next_episode_time = 2131493325;
			
			// aapt resource value: 0x7f0c01ce
			public const int next_episode_time_count = 2131493326;
			
			// aapt resource value: 0x7f0c01cf
			public const int next_episode_title = 2131493327;
			
			// aapt resource value: 0x7f0c01ff
			public const int non_live_message = 2131493375;
			
			// aapt resource value: 0x7f0c0049
			public const int none = 2131492937;
			
			// aapt resource value: 0x7f0c0052
			public const int normal = 2131492946;
			
			// aapt resource value: 0x7f0c01ad
			public const int notification_background = 2131493293;
			
			// aapt resource value: 0x7f0c01a8
			public const int notification_main_column = 2131493288;
			
			// aapt resource value: 0x7f0c01a7
			public const int notification_main_column_container = 2131493287;
			
			// aapt resource value: 0x7f0c01b4
			public const int offline_loading_indicator = 2131493300;
			
			// aapt resource value: 0x7f0c0128
			public const int onboarding_fragment_root = 2131493160;
			
			// aapt resource value: 0x7f0c004a
			public const int one = 2131492938;
			
			// aapt resource value: 0x7f0c012a
			public const int page_container = 2131493162;
			
			// aapt resource value: 0x7f0c012d
			public const int page_indicator = 2131493165;
			
			// aapt resource value: 0x7f0c0009
			public const int pager = 2131492873;
			
			// aapt resource value: 0x7f0c0089
			public const int parentPanel = 2131493001;
			
			// aapt resource value: 0x7f0c01e0
			public const int parental_view = 2131493344;
			
			// aapt resource value: 0x7f0c0172
			public const int password = 2131493234;
			
			// aapt resource value: 0x7f0c0171
			public const int password_block = 2131493233;
			
			// aapt resource value: 0x7f0c0125
			public const int paused = 2131493157;
			
			// aapt resource value: 0x7f0c0131
			public const int picker = 2131493169;
			
			// aapt resource value: 0x7f0c01b8
			public const int pin = 2131493304;
			
			// aapt resource value: 0x7f0c01c4
			public const int pin_button_0 = 2131493316;
			
			// aapt resource value: 0x7f0c01ba
			public const int pin_button_1 = 2131493306;
			
			// aapt resource value: 0x7f0c01bb
			public const int pin_button_2 = 2131493307;
			
			// aapt resource value: 0x7f0c01bc
			public const int pin_button_3 = 2131493308;
			
			// aapt resource value: 0x7f0c01bd
			public const int pin_button_4 = 2131493309;
			
			// aapt resource value: 0x7f0c01be
			public const int pin_button_5 = 2131493310;
			
			// aapt resource value: 0x7f0c01bf
			public const int pin_button_6 = 2131493311;
			
			// aapt resource value: 0x7f0c01c0
			public const int pin_button_7 = 2131493312;
			
			// aapt resource value: 0x7f0c01c1
			public const int pin_button_8 = 2131493313;
			
			// aapt resource value: 0x7f0c01c2
			public const int pin_button_9 = 2131493314;
			
			// aapt resource value: 0x7f0c01c3
			public const int pin_button_back = 2131493315;
			
			// aapt resource value: 0x7f0c01c5
			public const int pin_button_next = 2131493317;
			
			// aapt resource value: 0x7f0c01b9
			public const int pin_pad = 2131493305;
			
			// aapt resource value: 0x7f0c01b7
			public const int pin_underline = 2131493303;
			
			// aapt resource value: 0x7f0c0140
			public const int playback_controls_dock = 2131493184;
			
			// aapt resource value: 0x7f0c013f
			public const int playback_fragment_root = 2131493183;
			
			// aapt resource value: 0x7f0c0134
			public const int playback_progress = 2131493172;
			
			// aapt resource value: 0x7f0c01e4
			public const int playback_settings_view = 2131493348;
			
			// aapt resource value: 0x7f0c01c9
			public const int player_container = 2131493321;
			
			// aapt resource value: 0x7f0c01d2
			public const int player_loading_indicator = 2131493330;
			
			// aapt resource value: 0x7f0c01ca
			public const int player_overlay = 2131493322;
			
			// aapt resource value: 0x7f0c016d
			public const int player_state_box = 2131493229;
			
			// aapt resource value: 0x7f0c0126
			public const int playing = 2131493158;
			
			// aapt resource value: 0x7f0c0208
			public const int pocket_image = 2131493384;
			
			// aapt resource value: 0x7f0c01fd
			public const int portrait_content_image = 2131493373;
			
			// aapt resource value: 0x7f0c01c7
			public const int position = 2131493319;
			
			// aapt resource value: 0x7f0c020d
			public const int positive_button = 2131493389;
			
			// aapt resource value: 0x7f0c017f
			public const int postcode = 2131493247;
			
			// aapt resource value: 0x7f0c01eb
			public const int privacy_list = 2131493355;
			
			// aapt resource value: 0x7f0c016a
			public const int program_list = 2131493226;
			
			// aapt resource value: 0x7f0c0000
			public const int progress = 2131492864;
			
			// aapt resource value: 0x7f0c00b9
			public const int progress_bar = 2131493049;
			
			// aapt resource value: 0x7f0c0022
			public const int progress_circular = 2131492898;
			
			// aapt resource value: 0x7f0c0023
			public const int progress_horizontal = 2131492899;
			
			// aapt resource value: 0x7f0c01d4
			public const int progress_percentage = 2131493332;
			
			// aapt resource value: 0x7f0c00db
			public const int prompt = 2131493083;
			
			// aapt resource value: 0x7f0c0099
			public const int radio = 2131493017;
			
			// aapt resource value: 0x7f0c00bd
			public const int rating = 2131493053;
			
			// aapt resource value: 0x7f0c00d7
			public const int rating_advice = 2131493079;
			
			// aapt resource value: 0x7f0c00d6
			public const int rating_image = 2131493078;
			
			// aapt resource value: 0x7f0c00c4
			public const int replace_button = 2131493060;
			
			// aapt resource value: 0x7f0c00ca
			public const int replace_list = 2131493066;
			
			// aapt resource value: 0x7f0c007b
			public const int right = 2131492987;
			
			// aapt resource value: 0x7f0c01ac
			public const int right_icon = 2131493292;
			
			// aapt resource value: 0x7f0c017d
			public const int right_indicator = 2131493245;
			
			// aapt resource value: 0x7f0c01a9
			public const int right_side = 2131493289;
			
			// aapt resource value: 0x7f0c00be
			public const int root = 2131493054;
			
			// aapt resource value: 0x7f0c0176
			public const int root_view = 2131493238;
			
			// aapt resource value: 0x7f0c0121
			public const int row_content = 2131493153;
			
			// aapt resource value: 0x7f0c00f8
			public const int row_header = 2131493112;
			
			// aapt resource value: 0x7f0c0145
			public const int row_header_description = 2131493189;
			
			// aapt resource value: 0x7f0c00e5
			public const int scale_frame = 2131493093;
			
			// aapt resource value: 0x7f0c01f0
			public const int scan_settings_view = 2131493360;
			
			// aapt resource value: 0x7f0c005b
			public const int screen = 2131492955;
			
			// aapt resource value: 0x7f0c008f
			public const int scrollIndicatorDown = 2131493007;
			
			// aapt resource value: 0x7f0c008b
			public const int scrollIndicatorUp = 2131493003;
			
			// aapt resource value: 0x7f0c008c
			public const int scrollView = 2131493004;
			
			// aapt resource value: 0x7f0c00a4
			public const int search_badge = 2131493028;
			
			// aapt resource value: 0x7f0c00a3
			public const int search_bar = 2131493027;
			
			// aapt resource value: 0x7f0c00a5
			public const int search_button = 2131493029;
			
			// aapt resource value: 0x7f0c00aa
			public const int search_close_btn = 2131493034;
			
			// aapt resource value: 0x7f0c00a6
			public const int search_edit_frame = 2131493030;
			
			// aapt resource value: 0x7f0c01d6
			public const int search_entry = 2131493334;
			
			// aapt resource value: 0x7f0c01d7
			public const int search_focus = 2131493335;
			
			// aapt resource value: 0x7f0c00ac
			public const int search_go_btn = 2131493036;
			
			// aapt resource value: 0x7f0c019d
			public const int search_icon = 2131493277;
			
			// aapt resource value: 0x7f0c00a7
			public const int search_mag_icon = 2131493031;
			
			// aapt resource value: 0x7f0c003e
			public const int search_menu_item = 2131492926;
			
			// aapt resource value: 0x7f0c0158
			public const int search_orb = 2131493208;
			
			// aapt resource value: 0x7f0c00a8
			public const int search_plate = 2131493032;
			
			// aapt resource value: 0x7f0c01ed
			public const int search_settings_button = 2131493357;
			
			// aapt resource value: 0x7f0c01ec
			public const int search_settings_view = 2131493356;
			
			// aapt resource value: 0x7f0c00a9
			public const int search_src_text = 2131493033;
			
			// aapt resource value: 0x7f0c019c
			public const int search_toolbar_item = 2131493276;
			
			// aapt resource value: 0x7f0c01d5
			public const int search_view = 2131493333;
			
			// aapt resource value: 0x7f0c00ad
			public const int search_voice_btn = 2131493037;
			
			// aapt resource value: 0x7f0c0206
			public const int season_list = 2131493382;
			
			// aapt resource value: 0x7f0c013d
			public const int secondary_controls_dock = 2131493181;
			
			// aapt resource value: 0x7f0c00ae
			public const int select_dialog_listview = 2131493038;
			
			// aapt resource value: 0x7f0c0070
			public const int selected = 2131492976;
			
			// aapt resource value: 0x7f0c00b6
			public const int selection_indicator = 2131493046;
			
			// aapt resource value: 0x7f0c00cc
			public const int selection_list = 2131493068;
			
			// aapt resource value: 0x7f0c00b4
			public const int selector = 2131493044;
			
			// aapt resource value: 0x7f0c01dc
			public const int send_feedback = 2131493340;
			
			// aapt resource value: 0x7f0c0133
			public const int separator = 2131493171;
			
			// aapt resource value: 0x7f0c00c5
			public const int seperator = 2131493061;
			
			// aapt resource value: 0x7f0c01d3
			public const int setting = 2131493331;
			
			// aapt resource value: 0x7f0c01f7
			public const int settings_anchor_button = 2131493367;
			
			// aapt resource value: 0x7f0c01e3
			public const int settings_change_pin_button = 2131493347;
			
			// aapt resource value: 0x7f0c01df
			public const int settings_device_list = 2131493343;
			
			// aapt resource value: 0x7f0c019e
			public const int settings_icon = 2131493278;
			
			// aapt resource value: 0x7f0c01f6
			public const int settings_list = 2131493366;
			
			// aapt resource value: 0x7f0c01de
			public const int settings_manage_devices_view = 2131493342;
			
			// aapt resource value: 0x7f0c003f
			public const int settings_menu_item = 2131492927;
			
			// aapt resource value: 0x7f0c01ea
			public const int settings_privacy_view = 2131493354;
			
			// aapt resource value: 0x7f0c01f4
			public const int settings_root = 2131493364;
			
			// aapt resource value: 0x7f0c01f1
			public const int settings_scan_button = 2131493361;
			
			// aapt resource value: 0x7f0c0169
			public const int shadow_line = 2131493225;
			
			// aapt resource value: 0x7f0c0098
			public const int shortcut = 2131493016;
			
			// aapt resource value: 0x7f0c0056
			public const int showCustom = 2131492950;
			
			// aapt resource value: 0x7f0c0057
			public const int showHome = 2131492951;
			
			// aapt resource value: 0x7f0c0058
			public const int showTitle = 2131492952;
			
			// aapt resource value: 0x7f0c0170
			public const int signup = 2131493232;
			
			// aapt resource value: 0x7f0c017c
			public const int slot_channel_image = 2131493244;
			
			// aapt resource value: 0x7f0c01e6
			public const int sound_title = 2131493350;
			
			// aapt resource value: 0x7f0c01e7
			public const int sound_usage_list = 2131493351;
			
			// aapt resource value: 0x7f0c0088
			public const int spacer = 2131493000;
			
			// aapt resource value: 0x7f0c01fa
			public const int splash_loading_indicator = 2131493370;
			
			// aapt resource value: 0x7f0c0024
			public const int split_action_bar = 2131492900;
			
			// aapt resource value: 0x7f0c005c
			public const int src_atop = 2131492956;
			
			// aapt resource value: 0x7f0c005d
			public const int src_in = 2131492957;
			
			// aapt resource value: 0x7f0c005e
			public const int src_over = 2131492958;
			
			// aapt resource value: 0x7f0c007c
			public const int start = 2131492988;
			
			// aapt resource value: 0x7f0c0163
			public const int start_over = 2131493219;
			
			// aapt resource value: 0x7f0c00d5
			public const int startover_button = 2131493077;
			
			// aapt resource value: 0x7f0c01a4
			public const int status_bar_latest_event_content = 2131493284;
			
			// aapt resource value: 0x7f0c00ba
			public const int sub_title = 2131493050;
			
			// aapt resource value: 0x7f0c009a
			public const int submenuarrow = 2131493018;
			
			// aapt resource value: 0x7f0c00ab
			public const int submit_area = 2131493035;
			
			// aapt resource value: 0x7f0c00c3
			public const int subtitle = 2131493059;
			
			// aapt resource value: 0x7f0c00cf
			public const int summary_progress_bar = 2131493071;
			
			// aapt resource value: 0x7f0c0168
			public const int surf_and_scan = 2131493224;
			
			// aapt resource value: 0x7f0c004f
			public const int surface_view = 2131492943;
			
			// aapt resource value: 0x7f0c00d2
			public const int synopsis = 2131493074;
			
			// aapt resource value: 0x7f0c016c
			public const int synopsis_container = 2131493228;
			
			// aapt resource value: 0x7f0c020a
			public const int synopsis_detail = 2131493386;
			
			// aapt resource value: 0x7f0c01fb
			public const int synopsis_detail_scroll = 2131493371;
			
			// aapt resource value: 0x7f0c0204
			public const int synopsis_episodes = 2131493380;
			
			// aapt resource value: 0x7f0c01ef
			public const int system_settings_button = 2131493359;
			
			// aapt resource value: 0x7f0c01ee
			public const int system_settings_view = 2131493358;
			
			// aapt resource value: 0x7f0c0053
			public const int tabMode = 2131492947;
			
			// aapt resource value: 0x7f0c020b
			public const int terms_conditions = 2131493387;
			
			// aapt resource value: 0x7f0c01b2
			public const int text = 2131493298;
			
			// aapt resource value: 0x7f0c01b1
			public const int text2 = 2131493297;
			
			// aapt resource value: 0x7f0c008e
			public const int textSpacerNoButtons = 2131493006;
			
			// aapt resource value: 0x7f0c008d
			public const int textSpacerNoTitle = 2131493005;
			
			// aapt resource value: 0x7f0c017e
			public const int text_switcher = 2131493246;
			
			// aapt resource value: 0x7f0c0050
			public const int texture_view = 2131492944;
			
			// aapt resource value: 0x7f0c00b2
			public const int tile_grid = 2131493042;
			
			// aapt resource value: 0x7f0c00b3
			public const int tile_image = 2131493043;
			
			// aapt resource value: 0x7f0c01aa
			public const int time = 2131493290;
			
			// aapt resource value: 0x7f0c0086
			public const int title = 2131492998;
			
			// aapt resource value: 0x7f0c0095
			public const int titleDividerNoCustom = 2131493013;
			
			// aapt resource value: 0x7f0c015b
			public const int title_badge = 2131493211;
			
			// aapt resource value: 0x7f0c015c
			public const int title_orb = 2131493212;
			
			// aapt resource value: 0x7f0c0093
			public const int title_template = 2131493011;
			
			// aapt resource value: 0x7f0c0120
			public const int title_text = 2131493152;
			
			// aapt resource value: 0x7f0c019b
			public const int title_underline = 2131493275;
			
			// aapt resource value: 0x7f0c0179
			public const int toolbar = 2131493241;
			
			// aapt resource value: 0x7f0c006a
			public const int top = 2131492970;
			
			// aapt resource value: 0x7f0c0092
			public const int topPanel = 2131493010;
			
			// aapt resource value: 0x7f0c0138
			public const int total_time = 2131493176;
			
			// aapt resource value: 0x7f0c0038
			public const int transitionPosition = 2131492920;
			
			// aapt resource value: 0x7f0c0025
			public const int up = 2131492901;
			
			// aapt resource value: 0x7f0c0059
			public const int useLogo = 2131492953;
			
			// aapt resource value: 0x7f0c0044
			public const int user = 2131492932;
			
			// aapt resource value: 0x7f0c0174
			public const int username = 2131493236;
			
			// aapt resource value: 0x7f0c0160
			public const int video_surface = 2131493216;
			
			// aapt resource value: 0x7f0c00ee
			public const int video_surface_container = 2131493102;
			
			// aapt resource value: 0x7f0c0166
			public const int video_view_holder = 2131493222;
			
			// aapt resource value: 0x7f0c0192
			public const int volume_item_container = 2131493266;
			
			// aapt resource value: 0x7f0c00d4
			public const int watch_button = 2131493076;
			
			// aapt resource value: 0x7f0c00c7
			public const int watermark_primary = 2131493063;
			
			// aapt resource value: 0x7f0c00c8
			public const int watermark_primary_lower = 2131493064;
			
			// aapt resource value: 0x7f0c00c6
			public const int watermark_secondary = 2131493062;
			
			// aapt resource value: 0x7f0c0068
			public const int withText = 2131492968;
			
			// aapt resource value: 0x7f0c0047
			public const int wrap = 2131492935;
			
			// aapt resource value: 0x7f0c0060
			public const int wrap_content = 2131492960;
			
			// aapt resource value: 0x7f0c0203
			public const int ymal_carousel = 2131493379;
			
			// aapt resource value: 0x7f0c0202
			public const int ymal_title = 2131493378;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Integer {
			
			// aapt resource value: 0x7f0f0003
			public const int abc_config_activityDefaultDur = 2131689475;
			
			// aapt resource value: 0x7f0f0004
			public const int abc_config_activityShortDur = 2131689476;
			
			// aapt resource value: 0x7f0f0005
			public const int cancel_button_image_alpha = 2131689477;
			
			// aapt resource value: 0x7f0f0009
			public const int lb_browse_headers_transition_delay = 2131689481;
			
			// aapt resource value: 0x7f0f000a
			public const int lb_browse_headers_transition_duration = 2131689482;
			
			// aapt resource value: 0x7f0f000b
			public const int lb_browse_rows_anim_duration = 2131689483;
			
			// aapt resource value: 0x7f0f000c
			public const int lb_card_activated_animation_duration = 2131689484;
			
			// aapt resource value: 0x7f0f000d
			public const int lb_card_selected_animation_delay = 2131689485;
			
			// aapt resource value: 0x7f0f000e
			public const int lb_card_selected_animation_duration = 2131689486;
			
			// aapt resource value: 0x7f0f000f
			public const int lb_details_description_body_max_lines = 2131689487;
			
			// aapt resource value: 0x7f0f0010
			public const int lb_details_description_body_min_lines = 2131689488;
			
			// aapt resource value: 0x7f0f0011
			public const int lb_details_description_subtitle_max_lines = 2131689489;
			
			// aapt resource value: 0x7f0f0012
			public const int lb_details_description_title_max_lines = 2131689490;
			
			// aapt resource value: 0x7f0f0013
			public const int lb_error_message_max_lines = 2131689491;
			
			// aapt resource value: 0x7f0f0014
			public const int lb_guidedactions_item_animation_duration = 2131689492;
			
			// aapt resource value: 0x7f0f0015
			public const int lb_guidedactions_item_description_min_lines = 2131689493;
			
			// aapt resource value: 0x7f0f0016
			public const int lb_guidedactions_item_title_max_lines = 2131689494;
			
			// aapt resource value: 0x7f0f0017
			public const int lb_guidedactions_item_title_min_lines = 2131689495;
			
			// aapt resource value: 0x7f0f0018
			public const int lb_guidedstep_activity_background_fade_duration_ms = 2131689496;
			
			// aapt resource value: 0x7f0f0019
			public const int lb_playback_bg_fade_in_ms = 2131689497;
			
			// aapt resource value: 0x7f0f001a
			public const int lb_playback_bg_fade_out_ms = 2131689498;
			
			// aapt resource value: 0x7f0f001b
			public const int lb_playback_controls_fade_in_ms = 2131689499;
			
			// aapt resource value: 0x7f0f001c
			public const int lb_playback_controls_fade_out_ms = 2131689500;
			
			// aapt resource value: 0x7f0f001d
			public const int lb_playback_controls_show_time_ms = 2131689501;
			
			// aapt resource value: 0x7f0f001e
			public const int lb_playback_description_fade_in_ms = 2131689502;
			
			// aapt resource value: 0x7f0f001f
			public const int lb_playback_description_fade_out_ms = 2131689503;
			
			// aapt resource value: 0x7f0f0020
			public const int lb_playback_rows_fade_delay_ms = 2131689504;
			
			// aapt resource value: 0x7f0f0021
			public const int lb_playback_rows_fade_in_ms = 2131689505;
			
			// aapt resource value: 0x7f0f0022
			public const int lb_playback_rows_fade_out_ms = 2131689506;
			
			// aapt resource value: 0x7f0f0023
			public const int lb_search_bar_speech_mode_background_alpha = 2131689507;
			
			// aapt resource value: 0x7f0f0024
			public const int lb_search_bar_text_mode_background_alpha = 2131689508;
			
			// aapt resource value: 0x7f0f0025
			public const int lb_search_orb_pulse_duration_ms = 2131689509;
			
			// aapt resource value: 0x7f0f0026
			public const int lb_search_orb_scale_duration_ms = 2131689510;
			
			// aapt resource value: 0x7f0f0000
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131689472;
			
			// aapt resource value: 0x7f0f0001
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131689473;
			
			// aapt resource value: 0x7f0f0002
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131689474;
			
			// aapt resource value: 0x7f0f0007
			public const int slideEdgeEnd = 2131689479;
			
			// aapt resource value: 0x7f0f0008
			public const int slideEdgeStart = 2131689480;
			
			// aapt resource value: 0x7f0f0006
			public const int status_bar_notification_info_maxnum = 2131689478;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Interpolator {
			
			// aapt resource value: 0x7f080000
			public const int mr_fast_out_slow_in = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int mr_linear_out_slow_in = 2131230721;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
	}
}
#pragma warning restore 1591
