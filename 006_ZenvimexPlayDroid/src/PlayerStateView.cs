/*
 * Draws the player's state indicator, a RelativeLayout whose three children are created in code: a
 * centered pause/live icon, a seek/skip icon near the top and a speed label at the bottom. Setting
 * PlayerControlState switches which children show and which drawable they use, PlayerSpeedDisplay
 * writes the label text, and PlayerSpeed drives a repeating alpha pulse on the seek icon that
 * speeds up as speed grows. The property setters write straight into the children built by
 * Initialize.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using Zenvimex.Play.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.PlayerStateView")]
    public class PlayerStateView : RelativeLayout
    {
        ImageView _pauseIcon;
        ImageView _seekIcon;
        TextView _seekSpeedText;

        string _playerSpeedDisplay;
        PlayerControlState _playerControlState;
        int _playerSpeed;

        /// <summary>
        /// Pulses the seek icon; it is started and retimed only through PlayerSpeed, and ended by
        /// the Pause or Live state or a zero speed.
        /// </summary>
        PhxInfiniteAlphaAnimator _animator;

        public string PlayerSpeedDisplay
        {
            get { return _playerSpeedDisplay; }
            set
            {
                _playerSpeedDisplay = value;
                _seekSpeedText.Text = _playerSpeedDisplay;
            }
        }

        public PlayerControlState PlayerControlState
        {
            get { return _playerControlState; }
            set
            {
                _playerControlState = value;
                DisplayPlayerControlState(_playerControlState);
            }
        }

        public int PlayerSpeed
        {
            get { return _playerSpeed; }
            set
            {
                _playerSpeed = value;
                // Only the magnitude matters, so rewinding and fast-forwarding at the same rate
                // pulse alike.
                UpdatePlayerSpeedAnimation(Math.Abs(_playerSpeed));
            }
        }

        // Must have this constructor for android to work in xml files
        public PlayerStateView(IntPtr ptr, Android.Runtime.JniHandleOwnership handle) : base(ptr, handle)
        {
        }

        public PlayerStateView(Context context) : base(context)
        {
            Initialize(context);
        }

        public PlayerStateView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public PlayerStateView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// Adds the children in order pause icon, seek icon, speed label; both icons start
        /// invisible until a state is set.
        /// </summary>
        void Initialize(Context context)
        {
            // Pause Icon
            _pauseIcon = new ImageView(context);
            _pauseIcon.SetImageResource(Resource.Drawable.pause_icon);
            _pauseIcon.Visibility = ViewStates.Invisible;

            var playerIconParams = new LayoutParams(Resources.GetDimensionPixelSize(Resource.Dimension.player_state_icon_width),
                                                    Resources.GetDimensionPixelSize(Resource.Dimension.player_state_icon_height));    // set width and height to be constant
            // Centered in the parent; the Pause and Live states reuse this one view with different
            // drawables.
            playerIconParams.AddRule(LayoutRules.CenterInParent, 1);
            AddView(_pauseIcon, playerIconParams);

            // Seek Icon
            _seekIcon = new ImageView(context);
            _seekIcon.Visibility = ViewStates.Invisible;

            var carIconParams = new LayoutParams(Resources.GetDimensionPixelSize(Resource.Dimension.player_state_small_icon_width),
                                                    Resources.GetDimensionPixelSize(Resource.Dimension.player_state_small_icon_height));    // set width and height to be constant
            carIconParams.AddRule(LayoutRules.CenterHorizontal, 1);
            carIconParams.TopMargin = Resources.GetDimensionPixelSize(Resource.Dimension.player_state_carigon_top_margin);
            AddView(_seekIcon, carIconParams);

            // Seek Speed Text
            _seekSpeedText = new PhxTextView(context);
            _seekSpeedText.Gravity = GravityFlags.Center;
            _seekSpeedText.SetTextSize(Android.Util.ComplexUnitType.Sp, 24f);
            _seekSpeedText.SetTextColor(Color.White);

            // -1 and -2 are the platform's MATCH_PARENT and WRAP_CONTENT, so the label spans the
            // full width and its centered gravity keeps the text in the middle.
            var speedTextParams = new LayoutParams(-1, -2);
            speedTextParams.AddRule(LayoutRules.CenterHorizontal, 1);
            speedTextParams.AddRule(LayoutRules.AlignParentBottom, 1);
            speedTextParams.BottomMargin = Resources.GetDimensionPixelSize(Resource.Dimension.player_speed_text_bottom_margin);

            AddView(_seekSpeedText, speedTextParams);

            _animator = new PhxInfiniteAlphaAnimator(_seekIcon, 1000, 0.3f, 1.0f);
        }

        void DisplayPlayerControlState(PlayerControlState state)
        {
            // Seek and Skip share the small icon and speed label, choosing the drawable by state;
            // they do not start the pulse, which waits for a PlayerSpeed change.
            if (state == PlayerControlState.Seek || state == PlayerControlState.Skip)
            {
                _seekIcon.SetImageResource(state == PlayerControlState.Seek ? Resource.Drawable.icon_car__active : Resource.Drawable.skip_icon);
                _seekIcon.Visibility = ViewStates.Visible;
                _seekSpeedText.Visibility = ViewStates.Visible;
                _pauseIcon.Visibility = ViewStates.Invisible;
            }
            else if (state == PlayerControlState.Pause || state == PlayerControlState.Live)
            {
                _animator.End();
                _seekIcon.Visibility = ViewStates.Invisible;
                _seekSpeedText.Visibility = ViewStates.Invisible;
                _pauseIcon.SetImageResource(state == PlayerControlState.Pause ? Resource.Drawable.pause_icon : Resource.Drawable.rdvr_live_player_badge);
                _pauseIcon.Visibility = ViewStates.Visible;
            }
        }
        void UpdatePlayerSpeedAnimation(int absoluteSpeed)
        {
            if (absoluteSpeed > 0)
            {
                // Interval is 2000 ms divided by speed: speed 2 gives 1000 ms, speed 8 gives 250
                // ms.
                _animator.ChangeInterval(2000f / absoluteSpeed);
                _animator.Start();
            }
            else
            {
                // Zero stops the pulse, which also keeps the division above from running with a
                // zero speed.
                _animator.End();
            }
        }
    }
}
