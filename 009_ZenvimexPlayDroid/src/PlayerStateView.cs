/*
 * Overlay that shows the player's state with icons and a speed label. Initialize builds its
 * children in code: a pause/play icon centred in the parent, a horizontally centred seek icon
 * below a top margin, and a speed text at the bottom. Setting PlayerControlState chooses which
 * children are visible. Setting PlayerSpeed starts, retunes or ends a looping fade on the seek
 * icon. PlayerSpeedDisplay writes straight into the speed text.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Phoenix.Platform.Droid;
using Zenvimex.Play.Core;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.PlayerStateView")]
    public class PlayerStateView : RelativeLayout
    {
        private ImageView _pauseIcon;
        private ImageView _seekIcon;
        private TextView _seekSpeedText;
        private string _playerSpeedDisplay;
        private PlayerControlState _playerControlState;
        private int _playerSpeed;
        private PhxInfiniteAlphaAnimator _animator;

        public string PlayerSpeedDisplay {
            get { return _playerSpeedDisplay; }
            set
            {
                _playerSpeedDisplay = value;
                // Needs the children built by Initialize; the IntPtr constructor skips it.
                _seekSpeedText.Text = _playerSpeedDisplay;
            }
        }

        public PlayerControlState PlayerControlState {
            get { return _playerControlState; }
            set
            {
                _playerControlState = value;
                DisplayPlayerControlState(_playerControlState);
            }
        }

        public int PlayerSpeed {
            get { return _playerSpeed; }
            set
            {
                _playerSpeed = value;
                // Only the magnitude is used, so speed -4 animates the same as speed 4.
                UpdatePlayerSpeedAnimation(System.Math.Abs(_playerSpeed));
            }
        }


        /// <summary>
        /// Used by the runtime when it wraps an existing Java object; it does not call Initialize,
        /// so the child views stay unset.
        /// </summary>
        public PlayerStateView(IntPtr ptr, JniHandleOwnership handle) : base(ptr, handle) {
        }

        public PlayerStateView(Context context) : base(context)  {
            Initialize(context);
        }

        public PlayerStateView(Context context, IAttributeSet attrs) : base(context, attrs) {
            Initialize(context);
        }

        public PlayerStateView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
                Initialize(context);
        }


        private void Initialize(Context context) 
        {
            _pauseIcon = new ImageView(context);
            _pauseIcon.SetImageResource(Resource.Mipmap.icn_player_pause);
            _pauseIcon.Visibility = ViewStates.Invisible;
            var pauseParams = new LayoutParams(Resources.GetDimensionPixelSize(Resource.Dimension.player_control_pause_hd_width), Resources.GetDimensionPixelSize(Resource.Dimension.player_control_pause_hd_height));
            pauseParams.AddRule(LayoutRules.CenterInParent, 1);
            AddView(_pauseIcon, pauseParams);

            _seekIcon = new ImageView(context);
            _seekIcon.Visibility = ViewStates.Invisible;
            var rewindParams = new LayoutParams(Resources.GetDimensionPixelSize(Resource.Dimension.player_control_rewind_hd_width), Resources.GetDimensionPixelSize(Resource.Dimension.player_control_rewind_hd_height));
            rewindParams.AddRule(LayoutRules.CenterHorizontal, 1);
            rewindParams.TopMargin = Resources.GetDimensionPixelSize(Resource.Dimension.player_control_rewind_hd_margin_top);
            AddView(_seekIcon, rewindParams);

            _seekSpeedText = new PhxTextView(context);
            _seekSpeedText.Gravity = GravityFlags.Center;
            _seekSpeedText.SetTextSize(ComplexUnitType.Sp, 24);
            _seekSpeedText.SetTextColor(Color.White);
            var speedParams = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            speedParams.AddRule(LayoutRules.CenterHorizontal, 1);
            speedParams.AddRule(LayoutRules.AlignParentBottom, 1);
            speedParams.BottomMargin = Resources.GetDimensionPixelSize(Resource.Dimension.player_control_rewind_hd_margin_bottom);
            AddView(_seekSpeedText, speedParams);

            // Only the seek icon is animated; UpdatePlayerSpeedAnimation and the pause branch
            // below start, retune and end it.
            _animator = new PhxInfiniteAlphaAnimator(_seekIcon, 1000f, 0.3f, 1.0f);
            
        }

        private void DisplayPlayerControlState(PlayerControlState state)
        {
            // Seek states show the matching direction icon and the speed text and hide the pause
            // icon, leaving the fade in whatever run state PlayerSpeed last set; any state other
            // than seek or pause changes nothing here.
            if (state == PlayerControlState.SeekForward || state == PlayerControlState.SeekBackward)
            {
                // ffw/fbk
                _seekIcon.SetImageResource(state == PlayerControlState.SeekBackward ? Resource.Mipmap.icn_player_fbw : Resource.Mipmap.icn_player_ffw);
                _seekIcon.Visibility = ViewStates.Visible;
                _seekSpeedText.Visibility = ViewStates.Visible;
                _pauseIcon.Visibility = ViewStates.Invisible;

            }else if (state == PlayerControlState.Paused || state == PlayerControlState.PausedBottomMenu)
            {
                // paused
                _animator.End();
                // Pause states stop the fade, hide the seek icon and text, and show one centred
                // icon: the pause image for Paused, the play image for PausedBottomMenu.
                _seekIcon.Visibility = ViewStates.Invisible;
                _seekSpeedText.Visibility = ViewStates.Invisible;
                _pauseIcon.SetImageResource(state == PlayerControlState.Paused ? Resource.Mipmap.icn_player_pause : Resource.Mipmap.icn_player_play);
                _pauseIcon.Visibility = ViewStates.Visible;
            }
        }

        private void UpdatePlayerSpeedAnimation(int absoluteSpeed)
        {
            if (absoluteSpeed > 0)
            {
                // The interval is 2000 divided by the absolute speed: speed 2 gives 1000 and speed
                // 8 gives 250, so faster seeking pulses faster.
                _animator.ChangeInterval(2000f / absoluteSpeed);
                _animator.Start();
            }else{
                // Speed 0 stops the fade.
                _animator.End();
            }
        }
    }
}
