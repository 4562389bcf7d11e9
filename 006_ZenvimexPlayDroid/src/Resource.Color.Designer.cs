#pragma warning disable 1591

namespace Zenvimex.Play.Droid
{
	public partial class Resource
	{
		public partial class Color
		{
			
			public const int abc_background_cache_hint_selector_material_dark = 2131361942;
			
			public const int abc_background_cache_hint_selector_material_light = 2131361943;
			
			public const int abc_btn_colored_borderless_text_material = 2131361944;
			
			public const int abc_btn_colored_text_material = 2131361945;
			
			public const int abc_color_highlight_material = 2131361946;
			
			public const int abc_hint_foreground_material_dark = 2131361947;
			
			public const int abc_hint_foreground_material_light = 2131361948;
			
			public const int abc_input_method_navigation_guard = 2131361801;
			
			public const int abc_primary_text_disable_only_material_dark = 2131361949;
			
			public const int abc_primary_text_disable_only_material_light = 2131361950;
			
			public const int abc_primary_text_material_dark = 2131361951;
			
			public const int abc_primary_text_material_light = 2131361952;
			
			public const int abc_search_url_text = 2131361953;
			
			public const int abc_search_url_text_normal = 2131361802;
			
			public const int abc_search_url_text_pressed = 2131361803;
			
			public const int abc_search_url_text_selected = 2131361804;
			
			public const int abc_secondary_text_material_dark = 2131361954;
			
			public const int abc_secondary_text_material_light = 2131361955;
			
			public const int abc_tint_btn_checkable = 2131361956;
			
			public const int abc_tint_default = 2131361957;
			
			public const int abc_tint_edittext = 2131361958;
			
			public const int abc_tint_seek_thumb = 2131361959;
			
			public const int abc_tint_spinner = 2131361960;
			
			public const int abc_tint_switch_thumb = 2131361961;
			
			public const int abc_tint_switch_track = 2131361962;
			
			public const int accent_material_dark = 2131361805;
			
			public const int accent_material_light = 2131361806;
			
			public const int background_floating_material_dark = 2131361807;
			
			public const int background_floating_material_light = 2131361808;
			
			public const int background_material_dark = 2131361809;
			
			public const int background_material_light = 2131361810;
			
			public const int black_alpha = 2131361917;
			
			public const int black_background = 2131361922;
			
			public const int black_half_alpha = 2131361925;
			
			public const int bright_foreground_disabled_material_dark = 2131361811;
			
			public const int bright_foreground_disabled_material_light = 2131361812;
			
			public const int bright_foreground_inverse_material_dark = 2131361813;
			
			public const int bright_foreground_inverse_material_light = 2131361814;
			
			public const int bright_foreground_material_dark = 2131361815;
			
			public const int bright_foreground_material_light = 2131361816;
			
			public const int button_grey = 2131361940;
			
			public const int button_material_dark = 2131361817;
			
			public const int button_material_light = 2131361818;
			
			public const int colorAccent = 2131361935;
			
			public const int colorPrimary = 2131361933;
			
			public const int colorPrimaryDark = 2131361934;
			
			public const int dark_black_alpha = 2131361919;
			
			public const int dark_gray = 2131361912;
			
			public const int dark_gray_alpha = 2131361924;
			
			public const int darker_gray = 2131361911;
			
			public const int dim_foreground_disabled_material_dark = 2131361819;
			
			public const int dim_foreground_disabled_material_light = 2131361820;
			
			public const int dim_foreground_material_dark = 2131361821;
			
			public const int dim_foreground_material_light = 2131361822;
			
			public const int error_red = 2131361941;
			
			public const int exo_edit_mode_background_color = 2131361799;
			
			public const int foreground_material_dark = 2131361823;
			
			public const int foreground_material_light = 2131361824;
			
			public const int foxGradEnd = 2131361937;
			
			public const int foxGradStart = 2131361936;
			
			public const int gray = 2131361913;
			
			public const int gray_gradient_end = 2131361931;
			
			public const int gray_gradient_start = 2131361930;
			
			public const int gray_text = 2131361923;
			
			public const int highlighted_text_material_dark = 2131361825;
			
			public const int highlighted_text_material_light = 2131361826;
			
			public const int lb_action_text_color = 2131361859;
			
			public const int lb_background_protection = 2131361860;
			
			public const int lb_basic_card_bg_color = 2131361861;
			
			public const int lb_basic_card_content_text_color = 2131361862;
			
			public const int lb_basic_card_info_bg_color = 2131361863;
			
			public const int lb_basic_card_title_text_color = 2131361864;
			
			public const int lb_browse_header_color = 2131361865;
			
			public const int lb_browse_header_description_color = 2131361866;
			
			public const int lb_browse_title_color = 2131361867;
			
			public const int lb_control_button_color = 2131361868;
			
			public const int lb_control_button_text = 2131361869;
			
			public const int lb_default_brand_color = 2131361870;
			
			public const int lb_default_brand_color_dark = 2131361871;
			
			public const int lb_default_search_color = 2131361872;
			
			public const int lb_default_search_icon_color = 2131361873;
			
			public const int lb_details_description_body_color = 2131361874;
			
			public const int lb_details_description_color = 2131361875;
			
			public const int lb_details_overview_bg_color = 2131361876;
			
			public const int lb_error_background_color_opaque = 2131361877;
			
			public const int lb_error_background_color_translucent = 2131361878;
			
			public const int lb_error_message = 2131361879;
			
			public const int lb_grey = 2131361880;
			
			public const int lb_guidedactions_background = 2131361881;
			
			public const int lb_guidedactions_background_dark = 2131361882;
			
			public const int lb_guidedactions_item_unselected_text_color = 2131361883;
			
			public const int lb_list_item_unselected_text_color = 2131361884;
			
			public const int lb_media_background_color = 2131361885;
			
			public const int lb_page_indicator_arrow_background = 2131361886;
			
			public const int lb_page_indicator_arrow_shadow = 2131361887;
			
			public const int lb_page_indicator_dot = 2131361888;
			
			public const int lb_playback_background_progress_color = 2131361889;
			
			public const int lb_playback_controls_background_dark = 2131361890;
			
			public const int lb_playback_controls_background_light = 2131361891;
			
			public const int lb_playback_controls_time_text_color = 2131361892;
			
			public const int lb_playback_icon_highlight_no_theme = 2131361893;
			
			public const int lb_playback_media_row_highlight_color = 2131361894;
			
			public const int lb_playback_media_row_separator_highlight_color = 2131361895;
			
			public const int lb_playback_now_playing_bar_color = 2131361896;
			
			public const int lb_playback_progress_color_no_theme = 2131361897;
			
			public const int lb_playback_secondary_progress_color = 2131361898;
			
			public const int lb_search_bar_hint = 2131361899;
			
			public const int lb_search_bar_hint_speech_mode = 2131361900;
			
			public const int lb_search_bar_text = 2131361901;
			
			public const int lb_search_bar_text_speech_mode = 2131361902;
			
			public const int lb_search_plate_hint_text_color = 2131361903;
			
			public const int lb_speech_orb_not_recording = 2131361904;
			
			public const int lb_speech_orb_not_recording_icon = 2131361905;
			
			public const int lb_speech_orb_not_recording_pulsed = 2131361906;
			
			public const int lb_speech_orb_recording = 2131361907;
			
			public const int lb_tv_white = 2131361908;
			
			public const int lb_view_dim_mask_color = 2131361909;
			
			public const int light_gray = 2131361914;
			
			public const int light_gray_alpha = 2131361915;
			
			public const int lighter_gray_alpha = 2131361920;
			
			public const int material_blue_grey_800 = 2131361827;
			
			public const int material_blue_grey_900 = 2131361828;
			
			public const int material_blue_grey_950 = 2131361829;
			
			public const int material_deep_teal_200 = 2131361830;
			
			public const int material_deep_teal_500 = 2131361831;
			
			public const int material_grey_100 = 2131361832;
			
			public const int material_grey_300 = 2131361833;
			
			public const int material_grey_50 = 2131361834;
			
			public const int material_grey_600 = 2131361835;
			
			public const int material_grey_800 = 2131361836;
			
			public const int material_grey_850 = 2131361837;
			
			public const int material_grey_900 = 2131361838;
			
			public const int medium_black_alpha = 2131361918;
			
			public const int notification_action_color_filter = 2131361800;
			
			public const int notification_icon_bg_color = 2131361839;
			
			public const int notification_material_background_media_default_color = 2131361840;
			
			public const int orange_gradient_end = 2131361927;
			
			public const int orange_gradient_start = 2131361926;
			
			public const int phx_simple_progress_bar_button_fg = 2131361798;
			
			public const int phx_simple_progress_bar_carousel_bg = 2131361793;
			
			public const int phx_simple_progress_bar_carousel_fg = 2131361792;
			
			public const int phx_simple_progress_bar_live_bg = 2131361795;
			
			public const int phx_simple_progress_bar_live_fg = 2131361794;
			
			public const int phx_simple_progress_bar_live_selected_bg = 2131361797;
			
			public const int phx_simple_progress_bar_live_selected_fg = 2131361796;
			
			public const int pitch_black = 2131361939;
			
			public const int primary_dark_material_dark = 2131361841;
			
			public const int primary_dark_material_light = 2131361842;
			
			public const int primary_material_dark = 2131361843;
			
			public const int primary_material_light = 2131361844;
			
			public const int primary_text_default_material_dark = 2131361845;
			
			public const int primary_text_default_material_light = 2131361846;
			
			public const int primary_text_disabled_material_dark = 2131361847;
			
			public const int primary_text_disabled_material_light = 2131361848;
			
			public const int ripple_material_dark = 2131361849;
			
			public const int ripple_material_light = 2131361850;
			
			public const int secondary_text_default_material_dark = 2131361851;
			
			public const int secondary_text_default_material_light = 2131361852;
			
			public const int secondary_text_disabled_material_dark = 2131361853;
			
			public const int secondary_text_disabled_material_light = 2131361854;
			
			public const int selected_gray = 2131361916;
			
			public const int shadow_gradient_end = 2131361929;
			
			public const int shadow_gradient_start = 2131361928;
			
			public const int switch_thumb_disabled_material_dark = 2131361855;
			
			public const int switch_thumb_disabled_material_light = 2131361856;
			
			public const int switch_thumb_material_dark = 2131361963;
			
			public const int switch_thumb_material_light = 2131361964;
			
			public const int switch_thumb_normal_material_dark = 2131361857;
			
			public const int switch_thumb_normal_material_light = 2131361858;
			
			public const int tile_background_color = 2131361932;
			
			public const int white = 2131361910;
			
			public const int white_gray = 2131361921;
			
			public const int white_opaque = 2131361938;
			
			static Color()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
	}
}
