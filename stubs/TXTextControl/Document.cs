// Stand-in for the document types of TX Text Control (namespace TXTextControl), a commercial word
// processing component that no package registry serves. There is no document engine here: a
// document is its plain text, the fields placed in it and the pictures given to it, kept as they are
// and handed back unchanged. Only the members the letter designer (SelsaTo) uses are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;

namespace TXTextControl
{
    [Flags]
    public enum StreamType { RichTextFormat = 1, HTMLFormat = 2, InternalUnicodeFormat = 4, MSWord = 8, AdobePDF = 16, PlainText = 32, WordprocessingML = 64 }

    public enum BinaryStreamType { InternalUnicodeFormat }

    public enum EditMode { Edit, ReadAndSelect, ReadOnly }

    public enum ImageSaveMode { SaveAsData, SaveAsFileReference }

    [Flags]
    public enum ImageInsertionMode { AsCharacter = 1, AboveTheText = 2, FixedOnPage = 4 }

    public class FrameBase
    {
        public string Name { get; set; }
        /// <summary>Character position in the text the frame is anchored at.</summary>
        public int TextPosition { get; internal set; }
        public System.Drawing.Point Location { get; internal set; }
        /// <summary>Size of the picture itself, in pixels, before scaling.</summary>
        public System.Drawing.Size Size { get; internal set; }
        public bool Sizeable { get; set; }
    }

    public class TextFrame : FrameBase { }

    public class Image : FrameBase
    {
        public string FileName { get; set; }
        public int FilterIndex { get; set; }
        public ImageSaveMode SaveMode { get; set; }
        public ImageInsertionMode InsertionMode { get; set; }
        /// <summary>Scaling in percent.</summary>
        public int VerticalScaling { get; set; } = 100;
        public int HorizontalScaling { get; set; } = 100;

        internal BitmapSource Source;

        /// <summary>Reads the picture file, which gives the size; a missing file leaves the picture empty.</summary>
        internal void LoadPicture()
        {
            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.UriSource = new Uri(Path.GetFullPath(FileName));
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.EndInit();
                Source = bmp;
                Size = new System.Drawing.Size(bmp.PixelWidth, bmp.PixelHeight);
            }
            catch (Exception)
            {
                Source = null;
            }
        }
    }

    /// <summary>
    /// A field: a stretch of the document's text (Text) with a type and parameters, e.g. MERGEFIELD
    /// with the data field name as first parameter.
    /// </summary>
    public class ApplicationField : INotifyPropertyChanged
    {
        private string m_text;
        internal WPF.TextControl Owner;
        internal int Start, Length;

        public ApplicationField(string typeName, string text, params string[] parameters)
        {
            TypeName = typeName;
            m_text = text ?? "";
            Parameters = parameters;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string TypeName { get; }
        public string[] Parameters { get; internal set; }

        public string Text
        {
            get { return Owner == null ? m_text : Owner.GetText(Start, Length); }
            set
            {
                m_text = value ?? "";
                Owner?.ReplaceField(this, m_text);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
            }
        }
    }

    public class ApplicationFieldCollection : IEnumerable<ApplicationField>
    {
        private readonly WPF.TextControl m_owner;
        internal readonly ObservableCollection<ApplicationField> Items = new ObservableCollection<ApplicationField>();

        internal ApplicationFieldCollection(WPF.TextControl owner) { m_owner = owner; }

        /// <summary>Inserts the field with its text at the input position.</summary>
        public void Add(ApplicationField field) { m_owner.InsertField(field, m_owner.InputPosition.TextPosition); }

        /// <summary>The field selected in the editor's field list, or null.</summary>
        public ApplicationField GetItem() { return m_owner.SelectedField; }

        /// <summary>Removes the field and its text.</summary>
        public bool Remove(ApplicationField field) { return m_owner.RemoveField(field); }

        public IEnumerator<ApplicationField> GetEnumerator() { return Items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class FrameCollection
    {
        private readonly WPF.TextControl m_owner;
        internal FrameCollection(WPF.TextControl owner) { m_owner = owner; }

        /// <summary>The picture selected in the editor's picture list, or null.</summary>
        public FrameBase GetItem() { return m_owner.SelectedImage; }
    }

    public class ImageCollection : IEnumerable<Image>
    {
        private readonly WPF.TextControl m_owner;
        internal readonly List<Image> Items = new List<Image>();
        internal ImageCollection(WPF.TextControl owner) { m_owner = owner; }

        /// <summary>Adds the picture at the input position; the stand-in has a single page.</summary>
        public bool Add(Image image, int page, System.Drawing.Point location, ImageInsertionMode insertionMode)
        {
            return Add(image, location, m_owner.InputPosition.TextPosition, insertionMode);
        }

        public bool Add(Image image, System.Drawing.Point location, int textPosition, ImageInsertionMode insertionMode)
        {
            image.Location = location;
            image.TextPosition = textPosition;
            image.InsertionMode = insertionMode;
            image.LoadPicture();
            m_owner.AddImage(image);
            return true;
        }

        public bool Remove(Image image) { return m_owner.RemoveImage(image); }

        // A copy is enumerated, so pictures may be added or removed while looping.
        public IEnumerator<Image> GetEnumerator() { return Items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Paragraph
    {
        internal Paragraph(int start) { Start = start; }
        public int Start { get; }
    }

    public class ParagraphCollection
    {
        private readonly WPF.TextControl m_owner;
        internal ParagraphCollection(WPF.TextControl owner) { m_owner = owner; }

        /// <summary>The paragraph (text up to a line break) at the given point of the editor.</summary>
        public Paragraph GetItem(System.Drawing.Point point)
        {
            int i = m_owner.CharacterIndexAt(point);
            return new Paragraph(i <= 0 ? 0 : m_owner.GetText(0, i).LastIndexOf('\n') + 1);
        }
    }

    public class TextChar
    {
        internal TextChar(System.Drawing.Rectangle bounds) { Bounds = bounds; }
        public System.Drawing.Rectangle Bounds { get; }
    }

    public class TextCharCollection
    {
        private readonly WPF.TextControl m_owner;
        internal TextCharCollection(WPF.TextControl owner) { m_owner = owner; }

        public TextChar this[int textPosition] { get { return m_owner.CharAt(textPosition); } }

        public TextChar GetItem(System.Drawing.Point point, bool nearest) { return m_owner.CharAt(m_owner.CharacterIndexAt(point)); }
    }

    public class InputPosition
    {
        public InputPosition(int textPosition) { TextPosition = textPosition; }
        internal int TextPosition { get; }
        public int Page { get { return 1; } }
        public int PageInSection { get { return 1; } }
    }

    public class PageMargins { }

    public class PageSize { }

    public class SaveSettings
    {
        public PageMargins PageMargins { get; set; }
        public PageSize PageSize { get; set; }
    }

    /// <summary>
    /// A document without a window: it loads what a TextControl saved and prints its text, then its
    /// pictures under it, as the TextControl prints them.
    /// </summary>
    public class ServerTextControl : IDisposable
    {
        private DocumentData m_data = new DocumentData();

        public void Create() { m_data = new DocumentData(); }

        public void Load(byte[] data, BinaryStreamType binaryStreamType) { m_data = DocumentData.Read(data); }

        public void Print(System.Drawing.Printing.PrintDocument printDocument)
        {
            string rest = m_data.Text;
            var pictures = new Queue<Image>(m_data.Images.Where(i => File.Exists(i.FileName)));
            var format = System.Drawing.StringFormat.GenericTypographic;
            using (var font = new System.Drawing.Font("Calibri", 11))
            {
                printDocument.PrintPage += (s, e) =>
                {
                    var area = e.MarginBounds;
                    e.Graphics.MeasureString(rest, font, area.Size, format, out int chars, out int lines);
                    string page = rest.Substring(0, chars);
                    e.Graphics.DrawString(page, font, System.Drawing.Brushes.Black, area, format);
                    // Text that no longer fits a page is dropped, so printing ends.
                    rest = chars > 0 ? rest.Substring(chars) : "";
                    int top = page.Length == 0 ? area.Top : area.Top + (int)Math.Ceiling(e.Graphics.MeasureString(page, font, area.Width, format).Height);
                    // Once the text is done, the pictures follow at their scaled size (pixels at 96 dpi,
                    // narrowed to the page), as many as a page holds and at least one.
                    while (rest.Length == 0 && pictures.Count > 0)
                    {
                        using (var bitmap = System.Drawing.Image.FromFile(pictures.Peek().FileName))
                        {
                            int w = bitmap.Width * pictures.Peek().HorizontalScaling / 96, h = bitmap.Height * pictures.Peek().VerticalScaling / 96;
                            if (w > area.Width) { h = h * area.Width / w; w = area.Width; }
                            if (top + h > area.Bottom && top > area.Top) break;
                            e.Graphics.DrawImage(bitmap, area.Left, top, w, h);
                            top += h;
                        }
                        pictures.Dequeue();
                    }
                    e.HasMorePages = rest.Length > 0 || pictures.Count > 0;
                };
                printDocument.Print();
            }
        }

        public void Dispose() { }
    }

    /// <summary>
    /// What a TextControl keeps, written as bytes: a header, the text, the fields and the pictures.
    /// Every format but plain text is written this way, as the stand-in has no engine for the others.
    /// </summary>
    internal class DocumentData
    {
        private const string Header = "TXTextControl stand-in document 1";
        public string Text = "";
        public List<ApplicationField> Fields = new List<ApplicationField>();
        public List<Image> Images = new List<Image>();

        public byte[] Write()
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms, Encoding.UTF8))
            {
                w.Write(Header);
                w.Write(Text);
                w.Write(Fields.Count);
                foreach (var f in Fields)
                {
                    w.Write(f.TypeName ?? "");
                    w.Write(f.Start);
                    w.Write(f.Length);
                    w.Write(f.Parameters?.Length ?? 0);
                    foreach (var p in f.Parameters ?? new string[0]) w.Write(p ?? "");
                }
                w.Write(Images.Count);
                foreach (var i in Images)
                {
                    w.Write(i.FileName ?? ""); w.Write(i.Name ?? ""); w.Write(i.TextPosition);
                    w.Write(i.Location.X); w.Write(i.Location.Y); w.Write(i.HorizontalScaling); w.Write(i.VerticalScaling);
                    w.Write(i.FilterIndex); w.Write((int)i.SaveMode); w.Write((int)i.InsertionMode); w.Write(i.Sizeable);
                }
            }
            return ms.ToArray();
        }

        public static DocumentData Read(byte[] data)
        {
            var d = new DocumentData();
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                if (data.Length == 0 || r.ReadString() != Header)
                    throw new InvalidDataException("This document was not written by the TX Text Control stand-in.");
                d.Text = r.ReadString();
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    string type = r.ReadString();
                    int start = r.ReadInt32(), length = r.ReadInt32();
                    var parameters = new string[r.ReadInt32()];
                    for (int p = 0; p < parameters.Length; p++) parameters[p] = r.ReadString();
                    d.Fields.Add(new ApplicationField(type, null, parameters) { Start = start, Length = length });
                }
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    var i = new Image { FileName = r.ReadString(), Name = r.ReadString(), TextPosition = r.ReadInt32() };
                    i.Location = new System.Drawing.Point(r.ReadInt32(), r.ReadInt32());
                    i.HorizontalScaling = r.ReadInt32(); i.VerticalScaling = r.ReadInt32(); i.FilterIndex = r.ReadInt32();
                    i.SaveMode = (ImageSaveMode)r.ReadInt32(); i.InsertionMode = (ImageInsertionMode)r.ReadInt32(); i.Sizeable = r.ReadBoolean();
                    d.Images.Add(i);
                }
            }
            return d;
        }
    }
}

namespace TXTextControl.DataVisualization
{
    public class DrawingFrame : FrameBase { }
}
