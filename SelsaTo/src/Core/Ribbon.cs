using System;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SelsaTo.Core
{
    /// <summary>
    /// Icons of the designer, looked up as Images/&lt;key&gt;_16.png (small) and _32.png (large) in
    /// this assembly's resources, drawn for 96 dpi. A key without a picture gives null, and the item keeps its label only.
    /// </summary>
    public static class Images
    {
        public static ImageSource GetSmallIcon(string key, float dpi) { return Load(key, 16); }

        public static ImageSource GetLargeIcon(string key, float dpi) { return Load(key, 32); }

        private static ImageSource Load(string key, int size)
        {
            try
            {
                return BitmapFrame.Create(new Uri("pack://application:,,,/SelsaTo;component/Images/" + key + "_" + size + ".png"));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>Resource ids of the ribbon items (texts and icons).</summary>
    public static class ResourceProvider
    {
        public enum FileMenuItem { TXITEM_About, TXITEM_New, TXITEM_Open, TXITEM_Save, TXITEM_SaveAs, TXITEM_Print, TXITEM_PrintQuick, TXITEM_GrantUserAccess, TXITEM_Close, TXITEM_UserAdministration, TXITEM_Options }

        public enum GeneralItem { Undo, Redo, PreviewFirstRecord, PreviewPreviousRecord, PreviewNextRecord, PreviewLastRecord }

        public static ImageSource GetSmallIcon(string resourceId, float dpi) { return Images.GetSmallIcon(resourceId, dpi); }
    }

    /// <summary>
    /// Sets texts and icons of ribbon and menu items from a resource id: the label is the caption of
    /// that code, the tooltip description the caption of code + "_Desc", the key tip the caption of
    /// code + "_Key". Parts without a caption or icon keep what the XAML gives.
    /// </summary>
    public static class RibbonExtensions
    {
        [Flags]
        public enum RibbonButtonResource { LargeImageSource = 1, ToolTipTitle = 2, ToolTipDescription = 4, Label = 8, KeyTip = 16, SmallImageSource = 32, All = 63 }

        public enum RibbonMenuItemResource { All }

        public static void Apply(this MenuItem item, string resourceId, float dpi)
        {
            item.Header = Text(resourceId, item.Header as string);
            var icon = Images.GetSmallIcon(resourceId, dpi);
            if (icon != null)
                item.Icon = new Image { Source = icon };
        }

        public static void Apply(this RibbonButton button, string resourceId, float dpi, RibbonButtonResource parts)
        {
            if (parts.HasFlag(RibbonButtonResource.Label))
                button.Label = Text(resourceId, button.Label);
            if (parts.HasFlag(RibbonButtonResource.ToolTipTitle))
                button.ToolTipTitle = Text(resourceId, button.ToolTipTitle ?? button.Label);
            if (parts.HasFlag(RibbonButtonResource.ToolTipDescription))
                button.ToolTipDescription = Text(resourceId + "_Desc", button.ToolTipDescription);
            if (parts.HasFlag(RibbonButtonResource.KeyTip))
                button.KeyTip = Text(resourceId + "_Key", button.KeyTip);
            if (parts.HasFlag(RibbonButtonResource.SmallImageSource))
                button.SmallImageSource = Images.GetSmallIcon(resourceId, dpi) ?? button.SmallImageSource;
            if (parts.HasFlag(RibbonButtonResource.LargeImageSource))
                button.LargeImageSource = Images.GetLargeIcon(resourceId, dpi) ?? button.LargeImageSource;
        }

        public static void Apply(this RibbonMenuItem item, string resourceId, float dpi, RibbonMenuItemResource parts, RibbonImageSize imageSize)
        {
            item.Header = Text(resourceId, item.Header as string);
            item.ToolTipTitle = Text(resourceId, item.ToolTipTitle ?? item.Header as string);
            item.ToolTipDescription = Text(resourceId + "_Desc", item.ToolTipDescription);
            item.ImageSource = (imageSize == RibbonImageSize.Large ? Images.GetLargeIcon(resourceId, dpi) : Images.GetSmallIcon(resourceId, dpi)) ?? item.ImageSource;
        }

        private static string Text(string code, string text)
        {
            return Resources.Get(code, text);
        }
    }
}
