/*
 * Drives the catalog adapters on recycler views shown by a ListsHost. Each test builds an adapter
 * from a template selector and a holder selector, wraps it in a linear list with List, shows it,
 * sets the items source and calls host.Run before looking up holders by adapter position. The
 * nested selectors decide each item's view type, layout and item id. NotingHolder and
 * FocusListener record what the adapters tell them, so the assertions can check order and content.
 * Tiles builds observable tile collections whose titles are the upper-cased identifiers, so the
 * binding checks can compare text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Android.Graphics;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Xunit;
using Resource = Phoenix.Platform.Droid.Resource;

namespace Zenvimex.Tests.PhoenixDroid
{
    /// <summary>
    /// The platform's catalog lists as the apps' grids use them: the adapters with the apps' kind of
    /// template and view holder selectors, on recycler views laid out on the main thread.
    /// </summary>
    public class ListsTests
    {
        /// <summary>
        /// Fixed view id that TileSelector gives only to the tile named "home"; the second test
        /// compares the home holder's view id against this same constant.
        /// </summary>
        const int HomeId = 0x7f0b7001;

        /// <summary>Like the apps' carousel selectors: an empty row has type 0, a row with tiles type 1.</summary>
        class RowSelector : PhxTemplateSelector<IPhxCatalogViewModel>
        {
            /// <summary>
            /// View type 0, the empty row, maps to the popover item layout and every other type
            /// maps to the privacy item layout; the first test finds EnabledSwitch in a loaded row,
            /// so type 1 has to keep the layout that contains that view.
            /// </summary>
            public override int GetItemLayoutId(int fromViewType) => fromViewType == 0 ? Resource.Layout.phx_popover_item : Resource.Layout.privacy_item;

            /// <summary>
            /// A null row counts as empty too. For example, TestRow("later", 0) has type 0, and it
            /// has type 1 once its ItemCount becomes 2.
            /// </summary>
            protected override int SelectItemViewType(IPhxCatalogViewModel row) => row == null || row.ItemCount == 0 ? 0 : 1;
        }

        /// <summary>Like the apps' catalog list holder selectors (click and long click come in that order).</summary>
        class RowHolderSelector : IPhxViewHolderSelector
        {
            public RecyclerView.ViewHolder CreateViewHolder(int viewType, View view, MvxAndroidBindingContext itemBindingContext, params ICommand[] commands)
            {
                // Type 0 gets the empty holder and ignores the commands. Any other type gets a
                // bound holder with Click from commands[0] and LongClick from commands[1], so
                // fewer than two commands would throw IndexOutOfRangeException here.
                return viewType == 0
                    ? new PhxEmptyViewHolder(view, itemBindingContext)
                    : new MvxRecyclerViewHolder(view, itemBindingContext) { Click = commands[0], LongClick = commands[1] };
            }
        }

        /// <summary>Tiles by their identifier; "home" gets a fixed view id, as the Play menu's selector gives.</summary>
        class TileSelector : PhxTemplateSelector<Selection<string>>
        {
            /// <summary>
            /// Every tile uses the popover item layout, whose root the second test expects to be a
            /// TextView with id popover_option.
            /// </summary>
            public override int GetItemLayoutId(int fromViewType) => Resource.Layout.phx_popover_item;

            protected override int SelectItemViewType(Selection<string> tile) => 0;

            /// <summary>
            /// The null-conditional makes a null tile fall through to the base selector, as any
            /// identifier other than "home" does; the test expects that fallback to leave the
            /// layout's own id (popover_option for "guide").
            /// </summary>
            protected override int SelectItemId(Selection<string> tile) => tile?.Identifier == "home" ? HomeId : base.SelectItemId(tile);
        }

        /// <summary>A bound tile holder that notes what it is told before each bind, as the Go tile holders size themselves.</summary>
        class NotingHolder : MvxRecyclerViewHolder, IPhxViewHolder
        {
            public NotingHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
            {
            }

            /// <summary>
            /// Each entry pairs the item given to BeforeBind with the DataContext the holder had at
            /// that moment, so a null second value shows that the call came before binding.
            /// </summary>
            public List<(object Item, object BoundBefore)> Told { get; } = new List<(object, object)>();

            public void BeforeBind(object dataContext) => Told.Add((dataContext, DataContext));
        }

        class NotingHolderSelector : IPhxViewHolderSelector
        {
            /// <summary>
            /// Always makes a NotingHolder, whatever the view type, and the commands are not used.
            /// </summary>
            public RecyclerView.ViewHolder CreateViewHolder(int viewType, View view, MvxAndroidBindingContext itemBindingContext, params ICommand[] commands) => new NotingHolder(view, itemBindingContext);
        }

        /// <summary>
        /// Records every focus change in order as (view, has focus) pairs; it derives from
        /// Java.Lang.Object because an Android listener interface has to be implemented on a Java
        /// object.
        /// </summary>
        class FocusListener : Java.Lang.Object, View.IOnFocusChangeListener
        {
            public List<(View, bool)> Changes { get; } = new List<(View, bool)>();

            public void OnFocusChange(View v, bool hasFocus) => Changes.Add((v, hasFocus));
        }

        static ObservableCollection<Selection<string>> Tiles(params string[] names)
        {
            return new ObservableCollection<Selection<string>>(names.Select(n => new Selection<string> { Identifier = n, Title = new PhxFormattedText(n.ToUpperInvariant()) }));
        }

        /// <summary>
        /// Without a layout manager, a RecyclerView lays out no children and
        /// FindViewHolderForAdapterPosition returns null, so every list gets a LinearLayoutManager
        /// on the host's activity.
        /// </summary>
        static RecyclerView List(ListsHost host, RecyclerView.Adapter adapter)
        {
            var list = new RecyclerView(host.Activity);
            list.SetLayoutManager(new LinearLayoutManager(host.Activity));
            list.SetAdapter(adapter);
            return list;
        }

        [Fact]
        public void A_catalog_list_gives_an_empty_row_the_empty_holder_and_a_row_whose_tiles_arrive_its_row_template()
        {
            using (var host = new ListsHost())
            {
                // Row 0 has three tiles and row 1 has none, so position 0 should get the row
                // template and position 1 should get the empty holder.
                var rows = new ObservableCollection<TestRow> { new TestRow("hero", 3), new TestRow("later", 0) };
                var clicked = new List<object>();
                // The click assertion expects a click on a row's view to run ItemClick with that
                // row, which adds the row to clicked.
                var adapter = new PhxCatalogListAdapter(new RowSelector(), new RowHolderSelector(), host.Context(null)) { ItemClick = new MvxCommand<object>(clicked.Add) };
                var list = host.Show(List(host, adapter));
                adapter.ItemsSource = rows;
                host.Run();

                var empty = list.FindViewHolderForAdapterPosition(1);
                Assert.IsType<PhxEmptyViewHolder>(empty);
                // The empty holder is expected to collapse its view to Gone rather than take up
                // space in the list.
                Assert.Equal(ViewStates.Gone, empty.ItemView.Visibility);
                var hero = (MvxRecyclerViewHolder)list.FindViewHolderForAdapterPosition(0);
                Assert.Same(rows[0], hero.DataContext);
                hero.ItemView.PerformClick();
                Assert.Equal(new object[] { rows[0] }, clicked);

                // Only the row's count changes, not the collection, yet position 1 is expected to
                // be rebound with the row template after the next run.
                rows[1].ItemCount = 2;
                host.Run();
                var loaded = list.FindViewHolderForAdapterPosition(1);
                Assert.IsNotType<PhxEmptyViewHolder>(loaded);
                Assert.Same(rows[1], ((MvxRecyclerViewHolder)loaded).DataContext);
                // EnabledSwitch exists in the privacy item layout, so finding it confirms that
                // type 1's layout was inflated for the loaded row.
                Assert.NotNull(loaded.ItemView.FindViewById(Resource.Id.EnabledSwitch));
            }
        }

        [Fact]
        public void A_catalog_row_binds_its_tiles_gives_the_named_tile_its_view_id_and_grows_the_focused_tile()
        {
            using (var host = new ListsHost())
            {
                var tiles = Tiles("home", "guide");
                var listener = new FocusListener();
                // With a null holder selector the adapter makes its own holders, which the casts
                // below expect to be PhxCatalogItemViewHolder.
                var adapter = new PhxCatalogItemAdapter(new TileSelector(), null, host.Context(null));
                adapter.SetFocusScale(1.2f);
                adapter.SetFocusChangeListener(listener);
                var list = host.Show(List(host, adapter));
                adapter.ItemsSource = tiles;
                host.Run();

                var home = (PhxCatalogItemViewHolder)list.FindViewHolderForAdapterPosition(0);
                var guide = (PhxCatalogItemViewHolder)list.FindViewHolderForAdapterPosition(1);
                Assert.Equal(HomeId, home.ItemView.Id);
                Assert.Equal(Resource.Id.popover_option, guide.ItemView.Id);
                Assert.Equal("GUIDE", ((Android.Widget.TextView)guide.ItemView).Text);

                // Focusing home is expected to scale it to 1.2; unfocused tiles are expected to
                // stay at or return to 1.
                home.ItemView.RequestFocus();
                Assert.Equal(1.2f, home.ItemView.ScaleX);
                // With MaintainFocus set, home keeps its 1.2 scale after focus moves to guide, and
                // home only returns to 1 once the flag is cleared.
                home.MaintainFocus = true;
                guide.ItemView.RequestFocus();
                Assert.Equal((1.2f, 1.2f), (home.ItemView.ScaleX, guide.ItemView.ScaleY));
                home.MaintainFocus = false;
                Assert.Equal(1f, home.ItemView.ScaleX);
                // The listener still sees home lose focus while home keeps its scale, so
                // MaintainFocus affects only the scale and not the focus events.
                Assert.Equal(new[] { (home.ItemView, true), (home.ItemView, false), (guide.ItemView, true) }, listener.Changes);
            }
        }

        [Fact]
        public void A_holder_is_told_of_its_tile_before_it_is_bound_to_it_and_shadows_wrap_the_tile_views()
        {
            using (var host = new ListsHost())
            {
                var tiles = Tiles("one", "two");
                var adapter = new PhxCatalogItemAdapter(new TileSelector(), new NotingHolderSelector(), host.Context(null));
                // The shadow helper is expected to make each holder's item view a
                // ShadowOverlayContainer that wraps the inflated tile view.
                adapter.SetShadowHelper(new ShadowOverlayHelper.Builder().NeedsShadow(true).Build(host.Activity));
                var list = host.Show(List(host, adapter));
                adapter.ItemsSource = tiles;
                host.Run();

                var holder = (NotingHolder)list.FindViewHolderForAdapterPosition(1);
                // BeforeBind ran exactly once for tile "two" while DataContext was still null, and
                // binding then set DataContext to that tile.
                Assert.Equal((tiles[1], (object)null), holder.Told.Single());
                Assert.Same(tiles[1], holder.DataContext);
                var container = Assert.IsType<ShadowOverlayContainer>(holder.ItemView);
                // The container takes focus, while the wrapped view is not focusable and copies
                // its parent's state, so the tile's drawable state follows the container.
                Assert.True(container.Focusable);
                Assert.True(container.WrappedView.DuplicateParentStateEnabled);
                Assert.False(container.WrappedView.Focusable);
            }
        }

        [Fact]
        public void An_infinite_row_repeats_its_tiles_and_starts_in_the_middle_round()
        {
            using (var host = new ListsHost())
            {
                var tiles = Tiles("a", "b", "c");
                // A single layout for every tile and no holder selector, so the adapter makes its
                // default bound holders.
                var adapter = new PhxInfiniteCatalogAdapter(new PhxSimpleTemplateSelector(Resource.Layout.phx_popover_item), null, host.Context(null));
                var grid = new HorizontalGridView(host.Activity);
                grid.SetAdapter(adapter);
                host.Show(grid);
                adapter.ItemsSource = tiles;
                host.Run();

                // Three tiles give three items per round, and the selection starts on the first
                // tile of the middle round, 3 * (Rounds / 2), using integer division.
                Assert.Equal(3 * PhxInfiniteCatalogAdapter.Rounds, adapter.ItemCount);
                Assert.Equal(3 * (PhxInfiniteCatalogAdapter.Rounds / 2), grid.SelectedPosition);
                // Counting on from the selected "a": +1 is b, +2 is c, +3 is a and +4 is b, so
                // position + 4 maps to tiles[1].
                Assert.Same(tiles[1], adapter.GetItem(grid.SelectedPosition + 4));
                // The last position, 3 * Rounds - 1, ends a full round, so it is expected to hold
                // "c", the last tile.
                Assert.Same(tiles[2], ((MvxRecyclerViewHolder)grid.FindViewHolderForAdapterPosition(adapter.ItemCount - 1)).DataContext);
            }
        }

        /// <summary>
        /// Each case pairs a spacer with its expected offsets. For example, the horizontal spacer
        /// gives the first tile 8 on the left and the other tiles 16, with 2 above and 4 below
        /// every tile.
        /// </summary>
        public static IEnumerable<object[]> Spacings()
        {
            // first, second and last of three tiles: left, top, right, bottom
            yield return new object[] { new PhxHorizontalCarouselItemSpacer(8, 16, 2, 4), new[] { "8,2,0,4", "16,2,0,4", "16,2,0,4" } };
            // Here the first tile gets no offsets and each later tile gets 12 on top.
            yield return new object[] { new PhxVerticalCarouselItemSpacer(0, 12), new[] { "0,0,0,0", "0,12,0,0", "0,12,0,0" } };
            // The expected strings read as 20 on top of the first tile and 10 on top of the
            // others, 30 below the last tile, and 5 left and 6 right on every tile.
            yield return new object[] { new PhxVerticalCarouselItemSpacer(20, 10, 30, 5, 6), new[] { "5,20,6,0", "5,10,6,0", "5,10,6,30" } };
            // The 25 is split into 12 left and 13 right, with the odd unit going to the right, and
            // every tile gets 40 below.
            yield return new object[] { new PhxGridCarouselItemSpacer(25, 40), new[] { "12,0,13,40", "12,0,13,40", "12,0,13,40" } };
        }

        [Theory]
        [MemberData(nameof(Spacings))]
        public void Item_spacers_space_the_first_middle_and_last_tiles(RecyclerView.ItemDecoration spacer, string[] offsets)
        {
            using (var host = new ListsHost())
            {
                // Unlike the other tests, the source is set before the list is shown and host.Run
                // is not called, so Show has to lay out all three tiles for the lookups below.
                var adapter = new PhxCatalogItemAdapter(new TileSelector(), null, host.Context(null)) { ItemsSource = Tiles("a", "b", "c") };
                var list = host.Show(List(host, adapter));

                var found = Enumerable.Range(0, 3).Select(position =>
                {
                    var rect = new Rect();
                    // The spacer is called directly with a null RecyclerView.State, so its choice
                    // of first, middle or last cannot come from the state.
                    spacer.GetItemOffsets(rect, list.FindViewHolderForAdapterPosition(position).ItemView, list, null);
                    return rect.Left + "," + rect.Top + "," + rect.Right + "," + rect.Bottom;
                });
                Assert.Equal(offsets, found);
            }
        }

        [Fact]
        public void The_last_row_of_a_list_hides_its_separator_until_another_row_follows()
        {
            using (var host = new ListsHost())
            {
                var rows = new ObservableCollection<TestRow> { new TestRow("a", 1), new TestRow("b", 1) };
                var adapter = new PhxCatalogListAdapter(new RowSelector(), new RowHolderSelector(), host.Context(null)) { ItemsSource = rows };
                var list = List(host, adapter);
                // The decorator is given the id of the view it treats as each row's separator,
                // here the PrivacyTitle view.
                list.AddItemDecoration(new DecoratorNoLastSeparator(Resource.Id.PrivacyTitle));
                host.Show(list);
                ViewStates Separator(int position) => list.FindViewHolderForAdapterPosition(position).ItemView.FindViewById(Resource.Id.PrivacyTitle).Visibility;

                // With two rows only the last separator is Invisible; after a third row is added,
                // row 1's separator is expected to show again and row 2's to be hidden.
                Assert.Equal((ViewStates.Visible, ViewStates.Invisible), (Separator(0), Separator(1)));
                rows.Add(new TestRow("c", 1));
                host.Run();
                Assert.Equal((ViewStates.Visible, ViewStates.Visible, ViewStates.Invisible), (Separator(0), Separator(1), Separator(2)));
            }
        }
    }
}
