#pragma warning disable 1591

namespace Zenvimex.Play.Droid {
	
	
    public partial class Resource {
        
        public partial class Layout {
            
            // aapt resource value: 0x7f040000
            public const int abc_action_bar_title_item = 2130968576;
            
            // aapt resource value: 0x7f040001
            public const int abc_action_bar_up_container = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int abc_action_bar_view_list_nav_layout = 2130968578;
            
            // aapt resource value: 0x7f040003
            public const int abc_action_menu_item_layout = 2130968579;
            
            // aapt resource value: 0x7f040004
            public const int abc_action_menu_layout = 2130968580;
            
            // aapt resource value: 0x7f040005
            public const int abc_action_mode_bar = 2130968581;
            
            // aapt resource value: 0x7f040006
            public const int abc_action_mode_close_item_material = 2130968582;
            
            // aapt resource value: 0x7f040007
            public const int abc_activity_chooser_view = 2130968583;
            
            // aapt resource value: 0x7f040008
            public const int abc_activity_chooser_view_list_item = 2130968584;
            
            // aapt resource value: 0x7f040009
            public const int abc_alert_dialog_button_bar_material = 2130968585;
            
            // aapt resource value: 0x7f04000a
            public const int abc_alert_dialog_material = 2130968586;
            
            // aapt resource value: 0x7f04000b
            public const int abc_alert_dialog_title_material = 2130968587;
            
            // aapt resource value: 0x7f04000c
            public const int abc_dialog_title_material = 2130968588;
            
            // aapt resource value: 0x7f04000d
            public const int abc_expanded_menu_layout = 2130968589;
            
            // aapt resource value: 0x7f04000e
            public const int abc_list_menu_item_checkbox = 2130968590;
            
            // aapt resource value: 0x7f04000f
            public const int abc_list_menu_item_icon = 2130968591;
            
            // aapt resource value: 0x7f040010
            public const int abc_list_menu_item_layout = 2130968592;
            
            // aapt resource value: 0x7f040011
            public const int abc_list_menu_item_radio = 2130968593;
            
            // aapt resource value: 0x7f040012
            public const int abc_popup_menu_header_item_layout = 2130968594;
            
            // aapt resource value: 0x7f040013
            public const int abc_popup_menu_item_layout = 2130968595;
            
            // aapt resource value: 0x7f040014
            public const int abc_screen_content_include = 2130968596;
            
            // aapt resource value: 0x7f040015
            public const int abc_screen_simple = 2130968597;
            
            // aapt resource value: 0x7f040016
            public const int abc_screen_simple_overlay_action_mode = 2130968598;
            
            // aapt resource value: 0x7f040017
            public const int abc_screen_toolbar = 2130968599;
            
            // aapt resource value: 0x7f040018
            public const int abc_search_dropdown_item_icons_2line = 2130968600;
            
            // aapt resource value: 0x7f040019
            public const int abc_search_view = 2130968601;
            
            // aapt resource value: 0x7f04001a
            public const int abc_select_dialog_material = 2130968602;
            
            // aapt resource value: 0x7f04001b
            public const int anytime_view = 2130968603;
            
            // aapt resource value: 0x7f04001c
            public const int apps_grid_view = 2130968604;
            
            // aapt resource value: 0x7f04001d
            public const int carousel_item_header = 2130968605;
            
            // aapt resource value: 0x7f04001e
            public const int carousel_item_icon_title = 2130968606;
            
            // aapt resource value: 0x7f04001f
            public const int carousel_item_live_channel = 2130968607;
            
            // aapt resource value: 0x7f040020
            public const int carousel_item_ls = 2130968608;
            
            // aapt resource value: 0x7f040021
            public const int carousel_item_ls_d_det = 2130968609;
            
            // aapt resource value: 0x7f040022
            public const int carousel_item_ls_det = 2130968610;
            
            // aapt resource value: 0x7f040023
            public const int carousel_item_ls_det_see_all = 2130968611;
            
            // aapt resource value: 0x7f040024
            public const int carousel_item_ls_il_d_det = 2130968612;
            
            // aapt resource value: 0x7f040025
            public const int carousel_item_port = 2130968613;
            
            // aapt resource value: 0x7f040026
            public const int carousel_item_port_d_det = 2130968614;
            
            // aapt resource value: 0x7f040027
            public const int carousel_item_port_det = 2130968615;
            
            // aapt resource value: 0x7f040028
            public const int carousel_item_port_det_see_all = 2130968616;
            
            // aapt resource value: 0x7f040029
            public const int carousel_item_program = 2130968617;
            
            // aapt resource value: 0x7f04002a
            public const int carousel_item_recommendation = 2130968618;
            
            // aapt resource value: 0x7f04002b
            public const int carousel_type_custom = 2130968619;
            
            // aapt resource value: 0x7f04002c
            public const int carousel_type_generic = 2130968620;
            
            // aapt resource value: 0x7f04002d
            public const int carousel_type_ls = 2130968621;
            
            // aapt resource value: 0x7f04002e
            public const int carousel_type_ls_d_det = 2130968622;
            
            // aapt resource value: 0x7f04002f
            public const int carousel_type_ls_det = 2130968623;
            
            // aapt resource value: 0x7f040030
            public const int carousel_type_port_det = 2130968624;
            
            // aapt resource value: 0x7f040031
            public const int classification_item_tile = 2130968625;
            
            // aapt resource value: 0x7f040032
            public const int collection_view_grid = 2130968626;
            
            // aapt resource value: 0x7f040033
            public const int collection_view_list = 2130968627;
            
            // aapt resource value: 0x7f040034
            public const int data_usage_item_tile = 2130968628;
            
            // aapt resource value: 0x7f040035
            public const int debug = 2130968629;
            
            // aapt resource value: 0x7f040036
            public const int device_replace_tile = 2130968630;
            
            // aapt resource value: 0x7f040037
            public const int device_replace_view = 2130968631;
            
            // aapt resource value: 0x7f040038
            public const int dialog_prompt_view = 2130968632;
            
            // aapt resource value: 0x7f040039
            public const int empty = 2130968633;
            
            // aapt resource value: 0x7f04003a
            public const int episode_tile = 2130968634;
            
            // aapt resource value: 0x7f04003b
            public const int exo_playback_control_view = 2130968635;
            
            // aapt resource value: 0x7f04003c
            public const int exo_simple_player_view = 2130968636;
            
            // aapt resource value: 0x7f04003d
            public const int force_update_view = 2130968637;
            
            // aapt resource value: 0x7f04003e
            public const int home_view = 2130968638;
            
            // aapt resource value: 0x7f04003f
            public const int input_view = 2130968639;
            
            // aapt resource value: 0x7f040040
            public const int kids_view = 2130968640;
            
            // aapt resource value: 0x7f040041
            public const int lb_action_1_line = 2130968641;
            
            // aapt resource value: 0x7f040042
            public const int lb_action_2_lines = 2130968642;
            
            // aapt resource value: 0x7f040043
            public const int lb_background_window = 2130968643;
            
            // aapt resource value: 0x7f040044
            public const int lb_browse_fragment = 2130968644;
            
            // aapt resource value: 0x7f040045
            public const int lb_browse_title = 2130968645;
            
            // aapt resource value: 0x7f040046
            public const int lb_control_bar = 2130968646;
            
            // aapt resource value: 0x7f040047
            public const int lb_control_button_primary = 2130968647;
            
            // aapt resource value: 0x7f040048
            public const int lb_control_button_secondary = 2130968648;
            
            // aapt resource value: 0x7f040049
            public const int lb_details_description = 2130968649;
            
            // aapt resource value: 0x7f04004a
            public const int lb_details_fragment = 2130968650;
            
            // aapt resource value: 0x7f04004b
            public const int lb_details_overview = 2130968651;
            
            // aapt resource value: 0x7f04004c
            public const int lb_divider = 2130968652;
            
            // aapt resource value: 0x7f04004d
            public const int lb_error_fragment = 2130968653;
            
            // aapt resource value: 0x7f04004e
            public const int lb_fullwidth_details_overview = 2130968654;
            
            // aapt resource value: 0x7f04004f
            public const int lb_fullwidth_details_overview_logo = 2130968655;
            
            // aapt resource value: 0x7f040050
            public const int lb_guidance = 2130968656;
            
            // aapt resource value: 0x7f040051
            public const int lb_guidedactions = 2130968657;
            
            // aapt resource value: 0x7f040052
            public const int lb_guidedactions_datepicker_item = 2130968658;
            
            // aapt resource value: 0x7f040053
            public const int lb_guidedactions_item = 2130968659;
            
            // aapt resource value: 0x7f040054
            public const int lb_guidedbuttonactions = 2130968660;
            
            // aapt resource value: 0x7f040055
            public const int lb_guidedstep_background = 2130968661;
            
            // aapt resource value: 0x7f040056
            public const int lb_guidedstep_fragment = 2130968662;
            
            // aapt resource value: 0x7f040057
            public const int lb_header = 2130968663;
            
            // aapt resource value: 0x7f040058
            public const int lb_headers_fragment = 2130968664;
            
            // aapt resource value: 0x7f040059
            public const int lb_image_card_view = 2130968665;
            
            // aapt resource value: 0x7f04005a
            public const int lb_image_card_view_themed_badge_left = 2130968666;
            
            // aapt resource value: 0x7f04005b
            public const int lb_image_card_view_themed_badge_right = 2130968667;
            
            // aapt resource value: 0x7f04005c
            public const int lb_image_card_view_themed_content = 2130968668;
            
            // aapt resource value: 0x7f04005d
            public const int lb_image_card_view_themed_title = 2130968669;
            
            // aapt resource value: 0x7f04005e
            public const int lb_list_row = 2130968670;
            
            // aapt resource value: 0x7f04005f
            public const int lb_list_row_hovercard = 2130968671;
            
            // aapt resource value: 0x7f040060
            public const int lb_media_item_number_view_flipper = 2130968672;
            
            // aapt resource value: 0x7f040061
            public const int lb_media_list_header = 2130968673;
            
            // aapt resource value: 0x7f040062
            public const int lb_onboarding_fragment = 2130968674;
            
            // aapt resource value: 0x7f040063
            public const int lb_picker = 2130968675;
            
            // aapt resource value: 0x7f040064
            public const int lb_picker_column = 2130968676;
            
            // aapt resource value: 0x7f040065
            public const int lb_picker_item = 2130968677;
            
            // aapt resource value: 0x7f040066
            public const int lb_picker_separator = 2130968678;
            
            // aapt resource value: 0x7f040067
            public const int lb_playback_controls = 2130968679;
            
            // aapt resource value: 0x7f040068
            public const int lb_playback_controls_row = 2130968680;
            
            // aapt resource value: 0x7f040069
            public const int lb_playback_fragment = 2130968681;
            
            // aapt resource value: 0x7f04006a
            public const int lb_playback_now_playing_bars = 2130968682;
            
            // aapt resource value: 0x7f04006b
            public const int lb_row_container = 2130968683;
            
            // aapt resource value: 0x7f04006c
            public const int lb_row_header = 2130968684;
            
            // aapt resource value: 0x7f04006d
            public const int lb_row_media_item = 2130968685;
            
            // aapt resource value: 0x7f04006e
            public const int lb_row_media_item_action = 2130968686;
            
            // aapt resource value: 0x7f04006f
            public const int lb_rows_fragment = 2130968687;
            
            // aapt resource value: 0x7f040070
            public const int lb_search_bar = 2130968688;
            
            // aapt resource value: 0x7f040071
            public const int lb_search_fragment = 2130968689;
            
            // aapt resource value: 0x7f040072
            public const int lb_search_orb = 2130968690;
            
            // aapt resource value: 0x7f040073
            public const int lb_section_header = 2130968691;
            
            // aapt resource value: 0x7f040074
            public const int lb_shadow = 2130968692;
            
            // aapt resource value: 0x7f040075
            public const int lb_speech_orb = 2130968693;
            
            // aapt resource value: 0x7f040076
            public const int lb_title_view = 2130968694;
            
            // aapt resource value: 0x7f040077
            public const int lb_vertical_grid = 2130968695;
            
            // aapt resource value: 0x7f040078
            public const int lb_vertical_grid_fragment = 2130968696;
            
            // aapt resource value: 0x7f040079
            public const int lb_video_surface = 2130968697;
            
            // aapt resource value: 0x7f04007a
            public const int live_synopsis = 2130968698;
            
            // aapt resource value: 0x7f04007b
            public const int live_view = 2130968699;
            
            // aapt resource value: 0x7f04007c
            public const int loading_view = 2130968700;
            
            // aapt resource value: 0x7f04007d
            public const int login_view = 2130968701;
            
            // aapt resource value: 0x7f04007e
            public const int main_view = 2130968702;
            
            // aapt resource value: 0x7f04007f
            public const int manage_channel_item_tile = 2130968703;
            
            // aapt resource value: 0x7f040080
            public const int manage_channels_view = 2130968704;
            
            // aapt resource value: 0x7f040081
            public const int mr_chooser_dialog = 2130968705;
            
            // aapt resource value: 0x7f040082
            public const int mr_chooser_list_item = 2130968706;
            
            // aapt resource value: 0x7f040083
            public const int mr_controller_material_dialog_b = 2130968707;
            
            // aapt resource value: 0x7f040084
            public const int mr_controller_volume_item = 2130968708;
            
            // aapt resource value: 0x7f040085
            public const int mr_playback_control = 2130968709;
            
            // aapt resource value: 0x7f040086
            public const int mr_volume_control = 2130968710;
            
            // aapt resource value: 0x7f040087
            public const int mvx_kids_navbar_item = 2130968711;
            
            // aapt resource value: 0x7f040088
            public const int mvx_navbar_item = 2130968712;
            
            // aapt resource value: 0x7f040089
            public const int mvx_search_toolbar_item = 2130968713;
            
            // aapt resource value: 0x7f04008a
            public const int mvx_settings_toolbar_item = 2130968714;
            
            // aapt resource value: 0x7f04008b
            public const int notification_action = 2130968715;
            
            // aapt resource value: 0x7f04008c
            public const int notification_action_tombstone = 2130968716;
            
            // aapt resource value: 0x7f04008d
            public const int notification_media_action = 2130968717;
            
            // aapt resource value: 0x7f04008e
            public const int notification_media_cancel_action = 2130968718;
            
            // aapt resource value: 0x7f04008f
            public const int notification_template_big_media = 2130968719;
            
            // aapt resource value: 0x7f040090
            public const int notification_template_big_media_custom = 2130968720;
            
            // aapt resource value: 0x7f040091
            public const int notification_template_big_media_narrow = 2130968721;
            
            // aapt resource value: 0x7f040092
            public const int notification_template_big_media_narrow_custom = 2130968722;
            
            // aapt resource value: 0x7f040093
            public const int notification_template_custom_big = 2130968723;
            
            // aapt resource value: 0x7f040094
            public const int notification_template_icon_group = 2130968724;
            
            // aapt resource value: 0x7f040095
            public const int notification_template_lines_media = 2130968725;
            
            // aapt resource value: 0x7f040096
            public const int notification_template_media = 2130968726;
            
            // aapt resource value: 0x7f040097
            public const int notification_template_media_custom = 2130968727;
            
            // aapt resource value: 0x7f040098
            public const int notification_template_part_chronometer = 2130968728;
            
            // aapt resource value: 0x7f040099
            public const int notification_template_part_time = 2130968729;
            
            // aapt resource value: 0x7f04009a
            public const int offline_view = 2130968730;
            
            // aapt resource value: 0x7f04009b
            public const int page_view = 2130968731;
            
            // aapt resource value: 0x7f04009c
            public const int pin_view = 2130968732;
            
            // aapt resource value: 0x7f04009d
            public const int player_overlay = 2130968733;
            
            // aapt resource value: 0x7f04009e
            public const int player_synopsis = 2130968734;
            
            // aapt resource value: 0x7f04009f
            public const int player_view = 2130968735;
            
            // aapt resource value: 0x7f0400a0
            public const int privacy_item_tile = 2130968736;
            
            // aapt resource value: 0x7f0400a1
            public const int prompt_item_tile = 2130968737;
            
            // aapt resource value: 0x7f0400a2
            public const int prompt_view = 2130968738;
            
            // aapt resource value: 0x7f0400a3
            public const int scan_view = 2130968739;
            
            // aapt resource value: 0x7f0400a4
            public const int search_view = 2130968740;
            
            // aapt resource value: 0x7f0400a5
            public const int season_tile = 2130968741;
            
            // aapt resource value: 0x7f0400a6
            public const int select_dialog_item_material = 2130968742;
            
            // aapt resource value: 0x7f0400a7
            public const int select_dialog_multichoice_material = 2130968743;
            
            // aapt resource value: 0x7f0400a8
            public const int select_dialog_singlechoice_material = 2130968744;
            
            // aapt resource value: 0x7f0400a9
            public const int settings_feedback_view = 2130968745;
            
            // aapt resource value: 0x7f0400aa
            public const int settings_help_view = 2130968746;
            
            // aapt resource value: 0x7f0400ab
            public const int settings_item_tile = 2130968747;
            
            // aapt resource value: 0x7f0400ac
            public const int settings_manage_devices_view = 2130968748;
            
            // aapt resource value: 0x7f0400ad
            public const int settings_parental_view = 2130968749;
            
            // aapt resource value: 0x7f0400ae
            public const int settings_pin_view = 2130968750;
            
            // aapt resource value: 0x7f0400af
            public const int settings_playback_view = 2130968751;
            
            // aapt resource value: 0x7f0400b0
            public const int settings_privacy_view = 2130968752;
            
            // aapt resource value: 0x7f0400b1
            public const int settings_search_view = 2130968753;
            
            // aapt resource value: 0x7f0400b2
            public const int settings_system_view = 2130968754;
            
            // aapt resource value: 0x7f0400b3
            public const int settings_tvscan_view = 2130968755;
            
            // aapt resource value: 0x7f0400b4
            public const int settings_view = 2130968756;
            
            // aapt resource value: 0x7f0400b5
            public const int splash_view = 2130968757;
            
            // aapt resource value: 0x7f0400b6
            public const int support_simple_spinner_dropdown_item = 2130968758;
            
            // aapt resource value: 0x7f0400b7
            public const int synopsis_detail_view = 2130968759;
            
            // aapt resource value: 0x7f0400b8
            public const int synopsis_episodes_view = 2130968760;
            
            // aapt resource value: 0x7f0400b9
            public const int synopsis_view = 2130968761;
            
            // aapt resource value: 0x7f0400ba
            public const int terms_conditions_view = 2130968762;
            
            // aapt resource value: 0x7f0400bb
            public const int test_carousel_landscape = 2130968763;
            
            // aapt resource value: 0x7f0400bc
            public const int test_carousel_portrait = 2130968764;
            
            // aapt resource value: 0x7f0400bd
            public const int video_surface_fragment = 2130968765;
            
            static Layout() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public partial class Mipmap {
            
            // aapt resource value: 0x7f030000
            public const int Icon = 2130903040;
            
            static Mipmap() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public partial class Raw {
            
            // aapt resource value: 0x7f090000
            public const int lb_voice_failure = 2131296256;
            
            // aapt resource value: 0x7f090001
            public const int lb_voice_no_input = 2131296257;
            
            // aapt resource value: 0x7f090002
            public const int lb_voice_open = 2131296258;
            
            // aapt resource value: 0x7f090003
            public const int lb_voice_success = 2131296259;
            
            static Raw() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
        
        public partial class String {
            
            // aapt resource value: 0x7f0d0075
            public const int ApplicationName = 2131558517;
            
            // aapt resource value: 0x7f0d0074
            public const int Hello = 2131558516;
            
            // aapt resource value: 0x7f0d0020
            public const int abc_action_bar_home_description = 2131558432;
            
            // aapt resource value: 0x7f0d0021
            public const int abc_action_bar_home_description_format = 2131558433;
            
            // aapt resource value: 0x7f0d0022
            public const int abc_action_bar_home_subtitle_description_format = 2131558434;
            
            // aapt resource value: 0x7f0d0023
            public const int abc_action_bar_up_description = 2131558435;
            
            // aapt resource value: 0x7f0d0024
            public const int abc_action_menu_overflow_description = 2131558436;
            
            // aapt resource value: 0x7f0d0025
            public const int abc_action_mode_done = 2131558437;
            
            // aapt resource value: 0x7f0d0026
            public const int abc_activity_chooser_view_see_all = 2131558438;
            
            // aapt resource value: 0x7f0d0027
            public const int abc_activitychooserview_choose_application = 2131558439;
            
            // aapt resource value: 0x7f0d0028
            public const int abc_capital_off = 2131558440;
            
            // aapt resource value: 0x7f0d0029
            public const int abc_capital_on = 2131558441;
            
            // aapt resource value: 0x7f0d0035
            public const int abc_font_family_body_1_material = 2131558453;
            
            // aapt resource value: 0x7f0d0036
            public const int abc_font_family_body_2_material = 2131558454;
            
            // aapt resource value: 0x7f0d0037
            public const int abc_font_family_button_material = 2131558455;
            
            // aapt resource value: 0x7f0d0038
            public const int abc_font_family_caption_material = 2131558456;
            
            // aapt resource value: 0x7f0d0039
            public const int abc_font_family_display_1_material = 2131558457;
            
            // aapt resource value: 0x7f0d003a
            public const int abc_font_family_display_2_material = 2131558458;
            
            // aapt resource value: 0x7f0d003b
            public const int abc_font_family_display_3_material = 2131558459;
            
            // aapt resource value: 0x7f0d003c
            public const int abc_font_family_display_4_material = 2131558460;
            
            // aapt resource value: 0x7f0d003d
            public const int abc_font_family_headline_material = 2131558461;
            
            // aapt resource value: 0x7f0d003e
            public const int abc_font_family_menu_material = 2131558462;
            
            // aapt resource value: 0x7f0d003f
            public const int abc_font_family_subhead_material = 2131558463;
            
            // aapt resource value: 0x7f0d0040
            public const int abc_font_family_title_material = 2131558464;
            
            // aapt resource value: 0x7f0d002a
            public const int abc_search_hint = 2131558442;
            
            // aapt resource value: 0x7f0d002b
            public const int abc_searchview_description_clear = 2131558443;
            
            // aapt resource value: 0x7f0d002c
            public const int abc_searchview_description_query = 2131558444;
            
            // aapt resource value: 0x7f0d002d
            public const int abc_searchview_description_search = 2131558445;
            
            // aapt resource value: 0x7f0d002e
            public const int abc_searchview_description_submit = 2131558446;
            
            // aapt resource value: 0x7f0d002f
            public const int abc_searchview_description_voice = 2131558447;
            
            // aapt resource value: 0x7f0d0030
            public const int abc_shareactionprovider_share_with = 2131558448;
            
            // aapt resource value: 0x7f0d0031
            public const int abc_shareactionprovider_share_with_application = 2131558449;
            
            // aapt resource value: 0x7f0d0032
            public const int abc_toolbar_collapse_description = 2131558450;
            
            // aapt resource value: 0x7f0d0076
            public const int app_name = 2131558518;
            
            // aapt resource value: 0x7f0d0001
            public const int exo_controls_fastforward_description = 2131558401;
            
            // aapt resource value: 0x7f0d0002
            public const int exo_controls_next_description = 2131558402;
            
            // aapt resource value: 0x7f0d0003
            public const int exo_controls_pause_description = 2131558403;
            
            // aapt resource value: 0x7f0d0004
            public const int exo_controls_play_description = 2131558404;
            
            // aapt resource value: 0x7f0d0005
            public const int exo_controls_previous_description = 2131558405;
            
            // aapt resource value: 0x7f0d0006
            public const int exo_controls_repeat_all_description = 2131558406;
            
            // aapt resource value: 0x7f0d0007
            public const int exo_controls_repeat_off_description = 2131558407;
            
            // aapt resource value: 0x7f0d0008
            public const int exo_controls_repeat_one_description = 2131558408;
            
            // aapt resource value: 0x7f0d0009
            public const int exo_controls_rewind_description = 2131558409;
            
            // aapt resource value: 0x7f0d000a
            public const int exo_controls_stop_description = 2131558410;
            
            // aapt resource value: 0x7f0d0000
            public const int library_name = 2131558400;
            
            // aapt resource value: 0x7f0d0041
            public const int lb_control_display_fast_forward_multiplier = 2131558465;
            
            // aapt resource value: 0x7f0d0042
            public const int lb_control_display_rewind_multiplier = 2131558466;
            
            // aapt resource value: 0x7f0d0043
            public const int lb_date_separator = 2131558467;
            
            // aapt resource value: 0x7f0d0044
            public const int lb_guidedaction_continue_title = 2131558468;
            
            // aapt resource value: 0x7f0d0045
            public const int lb_guidedaction_finish_title = 2131558469;
            
            // aapt resource value: 0x7f0d0066
            public const int lb_guidedactions_item_disabled_chevron_alpha = 2131558502;
            
            // aapt resource value: 0x7f0d0067
            public const int lb_guidedactions_item_disabled_description_text_alpha = 2131558503;
            
            // aapt resource value: 0x7f0d0068
            public const int lb_guidedactions_item_disabled_text_alpha = 2131558504;
            
            // aapt resource value: 0x7f0d0069
            public const int lb_guidedactions_item_enabled_chevron_alpha = 2131558505;
            
            // aapt resource value: 0x7f0d006a
            public const int lb_guidedactions_item_unselected_description_text_alpha = 2131558506;
            
            // aapt resource value: 0x7f0d006b
            public const int lb_guidedactions_item_unselected_text_alpha = 2131558507;
            
            // aapt resource value: 0x7f0d006c
            public const int lb_guidedactions_width_weight = 2131558508;
            
            // aapt resource value: 0x7f0d006d
            public const int lb_guidedactions_width_weight_two_panels = 2131558509;
            
            // aapt resource value: 0x7f0d006e
            public const int lb_guidedbuttonactions_width_weight = 2131558510;
            
            // aapt resource value: 0x7f0d006f
            public const int lb_guidedstep_height_weight = 2131558511;
            
            // aapt resource value: 0x7f0d0070
            public const int lb_guidedstep_height_weight_translucent = 2131558512;
            
            // aapt resource value: 0x7f0d0071
            public const int lb_guidedstep_keyline = 2131558513;
            
            // aapt resource value: 0x7f0d0046
            public const int lb_navigation_menu_contentDescription = 2131558470;
            
            // aapt resource value: 0x7f0d0047
            public const int lb_onboarding_accessibility_next = 2131558471;
            
            // aapt resource value: 0x7f0d0048
            public const int lb_onboarding_get_started = 2131558472;
            
            // aapt resource value: 0x7f0d0049
            public const int lb_playback_controls_closed_captioning_disable = 2131558473;
            
            // aapt resource value: 0x7f0d004a
            public const int lb_playback_controls_closed_captioning_enable = 2131558474;
            
            // aapt resource value: 0x7f0d004b
            public const int lb_playback_controls_fast_forward = 2131558475;
            
            // aapt resource value: 0x7f0d004c
            public const int lb_playback_controls_fast_forward_multiplier = 2131558476;
            
            // aapt resource value: 0x7f0d0072
            public const int lb_playback_controls_hidden = 2131558514;
            
            // aapt resource value: 0x7f0d004d
            public const int lb_playback_controls_high_quality_disable = 2131558477;
            
            // aapt resource value: 0x7f0d004e
            public const int lb_playback_controls_high_quality_enable = 2131558478;
            
            // aapt resource value: 0x7f0d004f
            public const int lb_playback_controls_more_actions = 2131558479;
            
            // aapt resource value: 0x7f0d0050
            public const int lb_playback_controls_pause = 2131558480;
            
            // aapt resource value: 0x7f0d0051
            public const int lb_playback_controls_picture_in_picture = 2131558481;
            
            // aapt resource value: 0x7f0d0052
            public const int lb_playback_controls_play = 2131558482;
            
            // aapt resource value: 0x7f0d0053
            public const int lb_playback_controls_repeat_all = 2131558483;
            
            // aapt resource value: 0x7f0d0054
            public const int lb_playback_controls_repeat_none = 2131558484;
            
            // aapt resource value: 0x7f0d0055
            public const int lb_playback_controls_repeat_one = 2131558485;
            
            // aapt resource value: 0x7f0d0056
            public const int lb_playback_controls_rewind = 2131558486;
            
            // aapt resource value: 0x7f0d0057
            public const int lb_playback_controls_rewind_multiplier = 2131558487;
            
            // aapt resource value: 0x7f0d0073
            public const int lb_playback_controls_shown = 2131558515;
            
            // aapt resource value: 0x7f0d0058
            public const int lb_playback_controls_shuffle_disable = 2131558488;
            
            // aapt resource value: 0x7f0d0059
            public const int lb_playback_controls_shuffle_enable = 2131558489;
            
            // aapt resource value: 0x7f0d005a
            public const int lb_playback_controls_skip_next = 2131558490;
            
            // aapt resource value: 0x7f0d005b
            public const int lb_playback_controls_skip_previous = 2131558491;
            
            // aapt resource value: 0x7f0d005c
            public const int lb_playback_controls_thumb_down = 2131558492;
            
            // aapt resource value: 0x7f0d005d
            public const int lb_playback_controls_thumb_down_outline = 2131558493;
            
            // aapt resource value: 0x7f0d005e
            public const int lb_playback_controls_thumb_up = 2131558494;
            
            // aapt resource value: 0x7f0d005f
            public const int lb_playback_controls_thumb_up_outline = 2131558495;
            
            // aapt resource value: 0x7f0d0060
            public const int lb_search_bar_hint = 2131558496;
            
            // aapt resource value: 0x7f0d0061
            public const int lb_search_bar_hint_speech = 2131558497;
            
            // aapt resource value: 0x7f0d0062
            public const int lb_search_bar_hint_with_title = 2131558498;
            
            // aapt resource value: 0x7f0d0063
            public const int lb_search_bar_hint_with_title_speech = 2131558499;
            
            // aapt resource value: 0x7f0d0064
            public const int lb_time_separator = 2131558500;
            
            // aapt resource value: 0x7f0d000b
            public const int mr_button_content_description = 2131558411;
            
            // aapt resource value: 0x7f0d000c
            public const int mr_cast_button_connected = 2131558412;
            
            // aapt resource value: 0x7f0d000d
            public const int mr_cast_button_connecting = 2131558413;
            
            // aapt resource value: 0x7f0d000e
            public const int mr_cast_button_disconnected = 2131558414;
            
            // aapt resource value: 0x7f0d000f
            public const int mr_chooser_searching = 2131558415;
            
            // aapt resource value: 0x7f0d0010
            public const int mr_chooser_title = 2131558416;
            
            // aapt resource value: 0x7f0d0011
            public const int mr_controller_album_art = 2131558417;
            
            // aapt resource value: 0x7f0d0012
            public const int mr_controller_casting_screen = 2131558418;
            
            // aapt resource value: 0x7f0d0013
            public const int mr_controller_close_description = 2131558419;
            
            // aapt resource value: 0x7f0d0014
            public const int mr_controller_collapse_group = 2131558420;
            
            // aapt resource value: 0x7f0d0015
            public const int mr_controller_disconnect = 2131558421;
            
            // aapt resource value: 0x7f0d0016
            public const int mr_controller_expand_group = 2131558422;
            
            // aapt resource value: 0x7f0d0017
            public const int mr_controller_no_info_available = 2131558423;
            
            // aapt resource value: 0x7f0d0018
            public const int mr_controller_no_media_selected = 2131558424;
            
            // aapt resource value: 0x7f0d0019
            public const int mr_controller_pause = 2131558425;
            
            // aapt resource value: 0x7f0d001a
            public const int mr_controller_play = 2131558426;
            
            // aapt resource value: 0x7f0d001f
            public const int mr_controller_stop = 2131558431;
            
            // aapt resource value: 0x7f0d001b
            public const int mr_controller_stop_casting = 2131558427;
            
            // aapt resource value: 0x7f0d001c
            public const int mr_controller_volume_slider = 2131558428;
            
            // aapt resource value: 0x7f0d001d
            public const int mr_system_route_name = 2131558429;
            
            // aapt resource value: 0x7f0d001e
            public const int mr_user_route_category_name = 2131558430;
            
            // aapt resource value: 0x7f0d0065
            public const int orb_search_action = 2131558501;
            
            // aapt resource value: 0x7f0d0033
            public const int search_menu_title = 2131558451;
            
            // aapt resource value: 0x7f0d0034
            public const int status_bar_notification_info_overflow = 2131558452;
            
            static String() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
