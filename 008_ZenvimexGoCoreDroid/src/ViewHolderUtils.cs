/*
 * Computes the pixel size of a carousel tile from its render mode. SizeViewForItem first asks for
 * a dimension resource id for width and height: tall poster, small, medium logo, poster, banner
 * and large poster modes map to fixed dimensions, and any other mode yields id 0, which sends it
 * to the absolute calculations. Those measure the default display to give promo tiles a
 * screen-derived size and return 0 for every other mode.
 */
namespace Zenvimex.Go.Core.Droid
{
    using Android.Content.Res;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using MvvmCross.Platform;
    using Phoenix.Core;
    using Phoenix.Core.Carousels;

    public class ViewHolderUtils
    {

        public static int DimenIdWidthForTile(IPhxCatalogItemViewModel item)
        {
            // 0 marks an unmapped mode; SizeViewForItem treats only a positive id as a resource.
            int dimenId = 0;
            switch (item.RenderMode)
            {
                case PhxCatalogItemRenderMode.PosterTall:
                    dimenId = Resource.Dimension.tile_tall_poster_width;
                    break;
                case PhxCatalogItemRenderMode.Small:
                case PhxCatalogItemRenderMode.MediumLogo:
                    dimenId = Resource.Dimension.tile_normal_tv_width;
                    break;
                case PhxCatalogItemRenderMode.Poster:
                    dimenId = Resource.Dimension.tile_normal_poster_width;
                    break;
                case PhxCatalogItemRenderMode.Banner:
                    dimenId = Resource.Dimension.tile_small_play_info_width;
                    break;
                case PhxCatalogItemRenderMode.PosterLarge:
                    dimenId = Resource.Dimension.tile_large_play_info_width;
                    break;
            }
            return dimenId;
        }

        public static int DimenIdHeightForTile(IPhxCatalogItemViewModel item)
        {
            int dimenId = 0;
            switch (item.RenderMode)
            {
                case PhxCatalogItemRenderMode.PosterTall:
                    dimenId = Resource.Dimension.carousel_tile_tall_poster_height;
                    break;
                case PhxCatalogItemRenderMode.Small:
                case PhxCatalogItemRenderMode.MediumLogo:
                    dimenId = Resource.Dimension.carousel_tile_normal_tv_height;
                    break;
                case PhxCatalogItemRenderMode.Poster:
                    dimenId = Resource.Dimension.carousel_tile_normal_poster_height;
                    break;
                case PhxCatalogItemRenderMode.Banner:
                    dimenId = Resource.Dimension.carousel_tile_small_play_info_height;
                    break;
                case PhxCatalogItemRenderMode.PosterLarge:
                    dimenId = Resource.Dimension.carousel_tile_large_play_info_height;
                    break;
            }
            return dimenId;
        }

        public static int AbsoluteWidthForTile(IPhxCatalogItemViewModel item)
        {
            int absoluteWidth = 0;

            var itemRenderMode = item.RenderMode;

            switch (itemRenderMode)
            {
                case PhxCatalogItemRenderMode.Promo:
                    // Promo tiles span the display width in pixels, such as 1080 on a 1080 by 1920
                    // portrait screen.
                    DisplayMetrics displayMetrics = new DisplayMetrics();
                    IWindowManager windowManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.WindowService).JavaCast<IWindowManager>();
                    windowManager.DefaultDisplay.GetMetrics(displayMetrics);
                    
                    int metricsWidth = displayMetrics.WidthPixels;
                    
                    absoluteWidth = metricsWidth;
                    
                    // On a phone whose display reports width above height, the height is used
                    // instead, so a 1920 by 1080 reading still gives 1080.
                    if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.Phone && displayMetrics.WidthPixels > displayMetrics.HeightPixels) // Screen may have changed to landscape in this scenario, so ignore width and height of Displays metrics
                    {
                        absoluteWidth = displayMetrics.HeightPixels;
                    }
                    break;
            }
            return absoluteWidth;
        }

        public static int AbsoluteHeightForTile(IPhxCatalogItemViewModel item)
        {
            int absoluteHeight = 0;

            var itemRenderMode = item.RenderMode;
            switch (itemRenderMode)
            {
                case PhxCatalogItemRenderMode.Promo:
                    DisplayMetrics displayMetrics = new DisplayMetrics();
                    IWindowManager windowManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.WindowService).JavaCast<IWindowManager>();
                    windowManager.DefaultDisplay.GetMetrics(displayMetrics);
                    int metricsWidth = displayMetrics.WidthPixels;
                    int metricsHeight = displayMetrics.HeightPixels;

                    // The same phone check swaps the two measurements, so on phones the
                    // calculation works from portrait width and height.
                    if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.Phone && metricsWidth > metricsHeight) // Screen may have changed to landscape in this scenario, so ignore width and height of Displays metrics
                    {
                        metricsWidth = metricsHeight;
                        metricsHeight = displayMetrics.WidthPixels;
                    }
                    
                    // Some random thing for 16:9 CarouselItem
                    int horizontalOffset = System.Convert.ToInt32(
                        Android.App.Application.Context.Resources.GetDimension(Resource.Dimension.promo_tile_offset));

                    int metadataHeight = System.Convert.ToInt32(
                        Android.App.Application.Context.Resources.GetDimension(Resource.Dimension.promo_metadata_height));

                    // Height is the width minus an offset on each side, divided by 1.78, plus the
                    // metadata strip: width 1080, offset 16 and metadata 100 give (1080 - 32) /
                    // 1.78 + 100 = 688.76, truncated to 688.
                    absoluteHeight = (int)((metricsWidth - horizontalOffset * 2) / 1.78f + metadataHeight);

                    // protection for triple column display
                    float ratioNow = (float) absoluteHeight/metricsHeight;

                    // You want to cap this
                    if (ratioNow > 0.8f)
                    {
                        absoluteHeight = (int)(metricsHeight * 0.8f);
                    }
                    break;
            }
            return absoluteHeight;
        }

        /// <summary>
        /// Width and height are resolved independently, each from its dimension resource when one
        /// exists and otherwise from the absolute calculation, so a mode found in neither gets 0.
        /// </summary>
        public static void SizeViewForItem(View v, IPhxCatalogItemViewModel item)
        {
            int width;
            int dimenWidth = DimenIdWidthForTile(item);
            if (dimenWidth > 0)
            {
                // GetDimension returns pixels for the current density as a float, and
                // Convert.ToInt32 rounds it to the nearest integer.
                width = System.Convert.ToInt32(v.Context.Resources.GetDimension(dimenWidth));
            }
            else
            {
                width = AbsoluteWidthForTile(item);
            }

            // The layout parameters are changed in place and only when the value differs, which
            // expects the view to already have layout parameters.
            if (v.LayoutParameters.Width != width)
                v.LayoutParameters.Width = width;
            
            int height;
            int dimenHeight = DimenIdHeightForTile(item);
            if (dimenHeight > 0)
            {
                height = System.Convert.ToInt32(v.Context.Resources.GetDimension(dimenHeight));
            }
            else
            {
                height = AbsoluteHeightForTile(item);
            }

            if (v.LayoutParameters.Height != height)
                v.LayoutParameters.Height = height;
        }
    }
}
