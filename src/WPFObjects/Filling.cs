/*
 * Wraps WPF shapes and images as placed graphic objects and builds a small game layer on top of
 * them. Each setter class holds one value and a Target, and pushes the value onto that target's
 * element when its Apply method runs. BoundedObjectWPF maps fill and border properties onto a
 * Shape, and RectangleWPF and PictureWPF create their elements through GraphWPFBase.Invoke. On top
 * of PictureWPF, LAButton swaps idle and pressed images in response to the shared mouse events,
 * LSprite steps through named frame lists on a timer by rebuilding its picture, and BattleEntity
 * marks the clicked enemy in BattleProcessor's static selection. LALoader reads and writes a JSON
 * file by token path, while LAGD and BattleProcessor hold static state for the whole game,
 * including a 16-slot level grid that is copied on every assignment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Timers;
using WPFObjects;
using Newtonsoft.Json.Linq;

namespace WPFObjects
{
    /// <summary>
    /// Holds a font family name to apply later to Target. The caller must set Target before calling
    /// ApplyFontFamily, because the constructors leave it null.
    /// </summary>
    public class FontFamilySetter
    {
        public string value;
        public ObjectWPF Target;
        public void EnsureFontFamilyName()
        {
            // Replaces a null name with the empty string; a non-empty name is left as it is.
            if (string.IsNullOrEmpty(value))
                value = "";
        }
        
        public FontFamilySetter(string _value)
        {
            EnsureFontFamilyName();
            value = _value;
        }
        
        public void ApplyFontFamily()
        {
            // Builds a new FontFamily from the stored name on every call and assigns it to the
            // target's t element. A null Target throws NullReferenceException here.
            Target.t.FontFamily = new System.Windows.Media.FontFamily(value);
        }
        
        protected internal FontFamilySetter()
        {
            EnsureFontFamilyName();
        }
        
        static FontFamilySetter()
        {
        }
    }

    /// <summary>
    /// Holds a colour for Target's text. ApplyForeground turns it into a brush through
    /// WPFObjects.ColorBrush each time it runs.
    /// </summary>
    public class ForegroundSetter
    {
        public System.Windows.Media.Color value;
        public ObjectWPF Target;
        public void Prepare()
        {
        }
        
        public ForegroundSetter(System.Windows.Media.Color _value)
        {
            Prepare();
            value = _value;
        }
        
        public void ApplyForeground()
        {
            Target.t.Foreground = WPFObjects.ColorBrush(this.value);
        }
        
        protected internal ForegroundSetter()
        {
            Prepare();
        }
        
        static ForegroundSetter()
        {
        }
    }

    /// <summary>
    /// Holds an angle to write into Target's rot transform.
    /// </summary>
    public class RotationSetter
    {
        public double value;
        public ObjectWPF Target;
        public void Prepare()
        {
        }
        
        public RotationSetter(double _value)
        {
            Prepare();
            value = _value;
        }
        
        public void ApplyRotation()
        {
            // The centre is recomputed from the current Width and Height on every call, so the
            // turn is about the middle of the object at its present size. For Width 100 and Height
            // 40 the centre is (50, 20).
            Target.rot.CenterX = Target.Width / 2.0;
            Target.rot.CenterY = Target.Height / 2.0;
            Target.rot.Angle = value;
        }
        
        protected internal RotationSetter()
        {
            Prepare();
        }
        
        static RotationSetter()
        {
        }
    }

    /// <summary>
    /// Holds one factor that is applied to both axes of Target's sca transform, so the object keeps
    /// its aspect ratio; 0.5 halves both width and height.
    /// </summary>
    public class ScaleSetter
    {
        public double value;
        public ObjectWPF Target;
        public void Prepare()
        {
        }
        
        public ScaleSetter(double _value)
        {
            Prepare();
            value = _value;
        }
        
        public void ApplyScale()
        {
            Target.sca.ScaleX = value;
            Target.sca.ScaleY = value;
        }
        
        protected internal ScaleSetter()
        {
            Prepare();
        }
        
        static ScaleSetter()
        {
        }
    }

    /// <summary>
    /// Base for objects whose element is a WPF Shape. Fill maps to Color, stroke to BorderColor and
    /// stroke thickness to BorderWidth, and every read or write goes through GraphWPFBase.Invoke.
    /// </summary>
    public class BoundedObjectWPF : ObjectWPF
    {
        public void InitializeShape()
        {
        }
        
        public BoundedObjectWPF()
        {
            InitializeShape();
        }
        
        internal System.Windows.Shapes.Shape Element()
        {
            // Casts with as, so an element that is not a Shape yields null and the callers below
            // would throw.
            return ob as System.Windows.Shapes.Shape;
        }
        
        internal void ApplyFill(System.Windows.Media.Color value)
        {
            Element().Fill = WPFObjects.ColorBrush(value);
        }
        
        internal void SetFillOnUiThread(System.Windows.Media.Color value)
        {
            GraphWPFBase.GraphWPFBase.Invoke(new Action<System.Windows.Media.Color>(ApplyFill), value);
        }
        
        /// <summary>
        /// Places the element through InitOb first and then sets its fill through the Color setter;
        /// the fill must come second because Color works on ob, which InitOb sets.
        /// </summary>
        internal void InitOb1(double x, double y, double w, double h, System.Windows.Media.Color c, System.Windows.FrameworkElement o, bool SetWH = true)
        {
            InitOb(x, y, w, h, o, SetWH, false);
            Color = c;
        }
        
        internal void ApplyStroke(System.Windows.Media.Color value)
        {
            Element().Stroke = WPFObjects.ColorBrush(value);
        }
        
        internal void SetStrokeOnUiThread(System.Windows.Media.Color value)
        {
            GraphWPFBase.GraphWPFBase.Invoke(new Action<System.Windows.Media.Color>(ApplyStroke), value);
        }
        
        internal void ApplyStrokeThickness(double value)
        {
            Element().StrokeThickness = value;
            // A thickness alone draws nothing while Stroke is null, so an opaque black stroke is
            // added in that case. An existing stroke colour is kept.
            if (Element().Stroke == null)
                Element().Stroke = WPFObjects.ColorBrush(System.Windows.Media.Colors.Black);
        }
        
        internal void SetStrokeThicknessOnUiThread(double value)
        {
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double>(ApplyStrokeThickness), value);
        }
        
        /// <summary>
        /// Sets the colour first, so the width setter finds a stroke already in place and keeps
        /// this colour instead of adding black. Returns this for chaining.
        /// </summary>
        public BoundedObjectWPF SetBorder(double w, System.Windows.Media.Color c)
        {
            BorderColor = c;
            BorderWidth = w;
            return this;
        }
        
        internal System.Windows.Media.Color GetFillColorOnUiThread()
        {
            // Reads the fill as a SolidColorBrush and returns that brush's colour.
            return GraphWPFBase.GraphWPFBase.Invoke<System.Windows.Media.Color>(() => (Element().Fill as System.Windows.Media.SolidColorBrush).Color);
        }
        
        public override System.Windows.Media.Color Color
        {
            get
            {
                return GetFillColorOnUiThread();
            }
            set
            {
                SetFillOnUiThread(value);
            }
        }
        
        internal System.Windows.Media.Color GetStrokeColorOnUiThread()
        {
            return GraphWPFBase.GraphWPFBase.Invoke<System.Windows.Media.Color>(() => 
            {
                var t = Element().Stroke as System.Windows.Media.SolidColorBrush;
                // When there is no solid stroke, opaque black is reported, which is the same
                // colour ApplyStrokeThickness adds.
                return t == null ? WPFObjects.ARGB(255, 0, 0, 0) : t.Color;
            });
        }
        
        public System.Windows.Media.Color BorderColor
        {
            get
            {
                return GetStrokeColorOnUiThread();
            }
            set
            {
                SetStrokeOnUiThread(value);
            }
        }
        
        internal double GetStrokeThicknessOnUiThread()
        {
            return GraphWPFBase.GraphWPFBase.InvokeReal(()=>Element().StrokeThickness);
        }
        
        public double BorderWidth
        {
            get
            {
                return GetStrokeThicknessOnUiThread();
            }
            set
            {
                SetStrokeThicknessOnUiThread(value);
            }
        }
        
        static BoundedObjectWPF()
        {
        }
    }

    /// <summary>
    /// Класс, задающий прямоугольники с закраской и рамками.
    /// </summary>
    public class RectangleWPF : BoundedObjectWPF
    {
        public void PrepareRectangle()
        {
        }
        
        /// <summary>
        /// Creates the Rectangle shape and hands it to InitOb1 with SetWH left true; the
        /// constructors run this through GraphWPFBase.Invoke.
        /// </summary>
        internal void InitOb2(double x, double y, double w, double h, System.Windows.Media.Color c)
        {
            var r = new System.Windows.Shapes.Rectangle();
            InitOb1(x, y, w, h, c, r);
        }
        
        /// <summary>
        /// Стандартный конструктор для RectangleWPF
        /// </summary>
        public RectangleWPF(double x, double y, double w, double h, System.Windows.Media.Color c)
        {
            PrepareRectangle();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, double, double, System.Windows.Media.Color>(InitOb2), x, y, w, h, c);
        }
        
        /// <summary>
        /// Hides the base SetBorder so that it returns RectangleWPF for chaining; w defaults to 1
        /// when omitted, through the Optional attribute. The cast always succeeds because the base
        /// method returns this.
        /// </summary>
        public RectangleWPF SetBorder([System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(1d)] double w, System.Windows.Media.Color c)
        {
            return base.SetBorder(w, c) as RectangleWPF;
        }
        
        /// <summary>
        /// Создает RectangleWPF с указанными координатами x,y, шириной w, высотой h, заливкой c и рамкой ширины borderWidth и цвета borderColor
        /// </summary>
        public RectangleWPF(double x, double y, double w, double h, System.Windows.Media.Color c, double borderWidth, System.Windows.Media.Color borderColor)
        {
            PrepareRectangle();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, double, double, System.Windows.Media.Color>(InitOb2), x, y, w, h, c);
            // The border is set only after InitOb2 has returned, because the stroke setters need
            // the Shape created there.
            SetBorder(borderWidth, borderColor);
        }
        
        /// <summary>
        /// Создает RectangleWPF с указанными координатами x,y, шириной w, высотой h, заливкой c, шириной рамки borderWidth и цветом рамки Black
        /// </summary>
        public RectangleWPF(double x, double y, double w, double h, System.Windows.Media.Color c, double borderWidth)
            : this(x,y,w,h,c,borderWidth,System.Windows.Media.Colors.Black)
        {
        }
        
        /// <summary>
        /// Создает RectangleWPF с координатами точки p, шириной w, высотой h и заливкой c
        /// </summary>
        public RectangleWPF(System.Windows.Point p, double w, double h, System.Windows.Media.Color c)
        {
            PrepareRectangle();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, double, double, System.Windows.Media.Color>(InitOb2), p.X, p.Y, w, h, c);
        }
        
        /// <summary>
        /// Создает RectangleWPF с координатами точки p, шириной w, высотой h, заливкой c, цветом и шириной рамки borderWidth и borderColor
        /// </summary>
        public RectangleWPF(System.Windows.Point p, double w, double h, System.Windows.Media.Color c, double borderWidth, System.Windows.Media.Color borderColor)
        {
            PrepareRectangle();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, double, double, System.Windows.Media.Color>(InitOb2), p.X, p.Y, w, h, c);
            SetBorder(borderWidth, borderColor);
        }
        
        /// <summary>
        /// Создает RectangleWPF с координатами точки p, шириной w, высотой h, заливкой c, шириной рамки borderWidth и цветом рамки Black
        /// </summary>
        public RectangleWPF(System.Windows.Point p, double w, double h, System.Windows.Media.Color c, double borderWidth)
            : this(p,w,h,c,borderWidth,System.Windows.Media.Colors.Black)
        {
        }
        
        internal override System.Windows.Media.Geometry GetInternalGeometry()
        {
            // Uses the geometry WPF computed at the shape's last render.
            return (ob as System.Windows.Shapes.Shape).RenderedGeometry;
        }
        
        protected internal RectangleWPF()
        {
            PrepareRectangle();
        }
        
        static RectangleWPF()
        {
        }
    }

    /// <summary>
    /// Shows a bitmap from a file through a WPF Image element, sized either by an explicit width
    /// and height or by the bitmap's pixel size.
    /// </summary>
    public class PictureWPF : ObjectWPF
    {
        public void PreparePicture()
        {
        }
        
        internal System.Windows.Media.Imaging.BitmapImage CreateBitmapImage(string fname)
        {
            // The name must form a relative URI; an absolute path makes the Uri constructor throw
            // UriFormatException.
            return new System.Windows.Media.Imaging.BitmapImage(new Uri(fname, UriKind.Relative));
        }
        
        internal void InitImage(double x, double y, double w, double h, System.Windows.Media.Imaging.BitmapImage b)
        {
            var img = new System.Windows.Controls.Image();
            img.Source = b;
            img.Width = w;
            img.Height = h;
            InitOb(x, y, w, h, img, true, false);
        }
        
        internal void InitOb2(double x, double y, string fname)
        {
            var bitmap = CreateBitmapImage(fname);
            // Uses the pixel size, not the DPI-scaled size, so a 64 by 32 pixel image gives a 64
            // by 32 object.
            InitImage(x, y, bitmap.PixelWidth, bitmap.PixelHeight, bitmap);
        }
        
        /// <summary>
        /// Создает PictureWPF с координатами x,y из файла fname. Ширина и высота берётся стандартной, равной размеру файла
        /// </summary>
        public PictureWPF(double x, double y, string fname)
        {
            PreparePicture();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, string>(InitOb2), x, y, fname);
        }
        
        internal void InitOb3(double x, double y, double w, double h, string fname)
        {
            var bitmap = CreateBitmapImage(fname);
            // The element gets w by h, and the bitmap's own size is not used.
            InitImage(x, y, w, h, bitmap);
        }
        
        /// <summary>
        /// Создает PictureWPF из файла fname с координатами x,y, шириной w и высотой h
        /// </summary>
        public PictureWPF(double x, double y, double w, double h, string fname)
        {
            PreparePicture();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, double, double, string>(InitOb3), x, y, w, h, fname);
        }
        
        /// <summary>
        /// Создает PictureWPF из p и fname, ширины и высоты файла
        /// </summary>
        public PictureWPF(System.Windows.Point p, string fname)
        {
            PreparePicture();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, string>(InitOb2), p.X, p.Y, fname);
        }
        
        /// <summary>
        /// Создает PictureWPF из fname и одной точки, а также ширины и высоты.
        /// </summary>
        public PictureWPF(System.Windows.Point p, double w, double h, string fname)
        {
            PreparePicture();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, double, double, string>(InitOb3), p.X, p.Y, w, h, fname);
        }
        
        internal override System.Windows.Media.Geometry GetInternalGeometry()
        {
            // A rectangle from (0,0) to the current Width and Height, in the object's own
            // coordinates, with no reference to the image content.
            var r = WPFObjects.Rect(0, 0, Width, Height);
            return new System.Windows.Media.RectangleGeometry(r);
        }
        
        /// <summary>
        /// Same as InitOb2, except that it passes true as InitOb's last argument.
        /// </summary>
        internal void InitObHidden(double x, double y, string fname)
        {
            var bitmap = CreateBitmapImage(fname);
            var img = new System.Windows.Controls.Image();
            img.Source = bitmap;
            img.Width = bitmap.PixelWidth;
            img.Height = bitmap.PixelHeight;
            InitOb(x, y, bitmap.PixelWidth, bitmap.PixelHeight, img, true, true);
        }
        
        internal PictureWPF(bool Hidden, double x, double y, string fname)
        {
            PreparePicture();
            GraphWPFBase.GraphWPFBase.Invoke(new Action<double, double, string>(InitObHidden), x, y, fname);
        }
        
        protected internal PictureWPF()
        {
            PreparePicture();
        }
        
        static PictureWPF()
        {
        }
    }
}

namespace LAEngine
{
    /// <summary>
    /// Loads a JSON file into a JObject at construction and keeps the path, so SaveFile writes the
    /// edited tree back to the same file.
    /// </summary>
    public class LALoader
    {
        internal JObject jObj;
        internal string path;
        public void EnsurePath()
        {
            if (string.IsNullOrEmpty(path))
                path = "";
        }

        public LALoader(string path)
        {
            EnsurePath();
            this.path = path;
            // Parses the whole file at once; malformed JSON makes JObject.Parse throw, and no
            // loader is created.
            jObj = JObject.Parse(PABCSystem.PABCSystem.ReadAllText(path, System.Text.Encoding.UTF8));
        }
        
        /// <summary>
        /// Looks the key up as a Newtonsoft token path, such as a.b or items[0], and converts the
        /// token it finds to TL.
        /// </summary>
        public TL GetValue<TL>(string key)
        {
            TL val = default(TL);
            JToken v = jObj.SelectToken(key);
            // A missing key prints a message and returns default(TL), so a result of 0, false or
            // null cannot be told apart from a stored value.
            if (v == null)
            {
                PABCSystem.PABCSystem.Writeln("Такого ключа не существует!");
            }
            else
                val = v.ToObject<TL>();
            return val;
        }

        public void SetValue<TL>(string key, TL val)
        {
            // Converts the value before the lookup. Only an existing token is replaced, so this
            // never adds new keys.
            JToken v = JToken.FromObject(val);
            JToken tkn = jObj.SelectToken(key);
            if (tkn == null)
            {
                PABCSystem.PABCSystem.Writeln("Такого ключа ", key, " не существует!");
            }
            else
                tkn.Replace(v);
        }

        public void SaveFile()
        {
            // Writes the full tree over the file it came from, in UTF-8, with the indentation
            // JToken.ToString produces.
            PABCSystem.PABCSystem.WriteAllText(path, jObj.ToString(), System.Text.Encoding.UTF8);
        }
        
        protected internal LALoader()
        {
            EnsurePath();
        }
        
        static LALoader()
        {
        }
    }

    /// <summary>
    /// Image button that listens to the shared mouse-down and mouse-up events. It shows clickPic
    /// while pressed and idlePic otherwise, and calls OnClick when a release over the picture
    /// follows a press on it.
    /// </summary>
    public class LAButton
    {
        internal WPFObjects.PictureWPF Picture;
        internal bool isClicked;
        internal string idlePic;
        internal string clickPic;
        internal string buttonText;
        public void EnsureStrings()
        {
            if (string.IsNullOrEmpty(idlePic))
                idlePic = "";
            if (string.IsNullOrEmpty(clickPic))
                clickPic = "";
            if (string.IsNullOrEmpty(buttonText))
                buttonText = "";
        }

        public ClickHandler OnClick;

        /// <summary>
        /// With button code 1 a press is tested every time; with any other code it is tested only
        /// while no press is pending. A hit sets isClicked and swaps in the pressed image.
        /// </summary>
        internal void PressSprite(double x, double y, int mousebutton)
        {
            if (Picture == null) return;
            if ((mousebutton == 1) || !isClicked)
              if (LAEngine.PtInside(x,y,Picture))
              {
                  isClicked = true;
                  // The picture is passed by ref so ChangePicture can put a new object in the
                  // field; the text is then applied to whatever object the field holds.
                  LAEngine.ChangePicture(ref Picture, clickPic);
                  ApplyText();
              }
        }
        
        internal void ReleaseSprite(double x, double y, int mousebutton)
        {
            if (Picture == null) return;
            // The idle image comes back on every release, whatever the button and wherever the
            // pointer is.
            LAEngine.ChangePicture(ref Picture, idlePic);
            ApplyText();
            // Only code 0 can fire OnClick and clear isClicked; for other codes the press stays
            // pending.
            if (mousebutton != 0) return;
            if ((OnClick != null) && LAEngine.PtInside(x,y,Picture) && isClicked)
            {
                OnClick();
            }
            isClicked = false;
        }
        
        internal void ApplyText()
        {
            // Empty text leaves the picture untouched. The font name, ARGB colour, size 32 and
            // centring are fixed here.
            if ((buttonText == "") || (Picture == null)) return;
            Picture.Text = buttonText;
            Picture.FontName = "GranaPadano";
            Picture.FontColor = WPFObjects.WPFObjects.ARGB(255,255,214,0);
            Picture.FontSize = 32;
            Picture.TextAlignment = GraphWPF.Alignment.Center;
        }

        /// <summary>
        /// Установить текст на кнопке.
        /// </summary>
        internal void SetText(string t)
        {
            buttonText = t;
            ApplyText();
        }

        /// <summary>
        /// Создать кнопку с координатами x,y.
        /// </summary>
        public LAButton(int x, int y, string idlePic, string clickPic)
        {
            EnsureStrings();
            this.idlePic = $"img\\ui\\{idlePic}";
            this.clickPic = $"img\\ui\\{clickPic}";
            this.Picture = new WPFObjects.PictureWPF(x, y, this.idlePic);
            // The static events keep a reference to this button until Destroy unsubscribes it.
            WPFObjects.WPFObjects.OnMouseDown += PressSprite;
            WPFObjects.WPFObjects.OnMouseUp += ReleaseSprite;
        }
        
        /// <summary>
        /// Уничтожить кнопку.
        /// </summary>
        public void Destroy()
        {
            // A second call returns here, because the first one set Picture to null.
            if (Picture == null) return;
            WPFObjects.WPFObjects.OnMouseDown -= PressSprite;
            WPFObjects.WPFObjects.OnMouseUp -= ReleaseSprite;
            Picture.Destroy();
            Picture = null;
        }

        /// <summary>
        /// Установить или получить текст на кнопке.
        /// </summary>
        public string Text
        {
            get
            {
                return buttonText;
            }
            set
            {
                SetText(value);
            }
        }
        
        protected internal LAButton()
        {
            EnsureStrings();
        }
        
        static LAButton()
        {
        }
    }

    /// <summary>
    /// Describes one animation: the frame image paths, the interval passed to Timer, and whether it
    /// restarts after the last frame.
    /// </summary>
    public struct spriteInfo
    {
        public string[] frames;
        public int speed;
        public bool isLoop;
        public void ResetDefaults()
        {
        }
        
        public void CheckIntegrity()
        {
        }
        
        public spriteInfo()
        {
            ResetDefaults();
        }
        
        public static bool operator == (spriteInfo a, spriteInfo b)
        {
            // Frames are compared by reference, so two arrays holding the same paths still count
            // as different.
            if (a.frames != b.frames) return false;
            if (a.speed != b.speed) return false;
            if (a.isLoop != b.isLoop) return false;
            return true;
        }
        
        public static bool operator != (spriteInfo a, spriteInfo b)
        {
            if (a.frames != b.frames) return true;
            if (a.speed != b.speed) return true;
            if (a.isLoop != b.isLoop) return true;
            return false;
        }
        
        static spriteInfo()
        {
        }
    }

    /// <summary>
    /// Animated sprite built on a picture. Animations are stored by name, and playing one steps
    /// frameNum on a timer and rebuilds the picture for each frame.
    /// </summary>
    public class LSprite
    {
        internal Dictionary<string, spriteInfo> anims;
        internal spriteInfo curAnim;
        internal WPFObjects.PictureWPF sprite;
        internal Point position;
        internal Timer updater;
        internal int frameNum;
        internal bool isVisible;
        public void ResetCurrentAnim() => curAnim.ResetDefaults();
        
        internal void ChangeSprite()
        {
            // Rebuilds the picture through Redraw and then gives it the stored visibility, because
            // RecreatePicture makes a fresh PictureWPF that does not carry over the old one's
            // Visible.
            WPFObjects.WPFObjects.Redraw(RecreatePicture);
            sprite.Visible = isVisible;
        }
        
        internal void UpdateFrame()
        {
            // With three frames the index goes 0, 1, 2. At 2 it returns to 0 for a looping
            // animation; otherwise the timer stops and the last frame stays on screen.
            if (frameNum < curAnim.frames.Length - 1)
              frameNum += 1;
            else if (curAnim.isLoop)
              frameNum = 0;
            else
            {
                updater.Stop();
                return;
            }
            ChangeSprite();
        }
        
        internal Point GetPos()
        {
            // Returns the default point (0,0) when there is no sprite.
            Point pos = new Point();
            if (sprite != null)
              pos = sprite.Center;
            return pos;
        }
        
        internal void SetPos(Point pos)
        {
            // The field keeps the unshifted point while the sprite's centre is placed 24 further
            // right, so setting (96,48) sets a centre of (120,48); the Pos getter reads that
            // centre, not this field.
            this.position = pos;
            pos.X = pos.X + 24;
            sprite.Center = pos;
        }
        
        internal int GetFrameCount()
        {
            return this.curAnim.frames.Length;
        }
        
        /// <summary>
        /// Uses the defaults of interval 160 and looping.
        /// </summary>
        public LSprite(int x, int y, string aname, string[] frames)
            :this(x,y,aname,frames,160,true)
        {
        }
        
        /// <summary>
        /// Grid x and y are multiplied by 48, so (2,1) starts at (96,48). Visible is set while
        /// sprite is still null, which only stores the flag. The first frame of the named animation
        /// supplies the image, and SetPos then sets its centre.
        /// </summary>
        public LSprite(int x, int y, string aname, string[] frames, int speed, bool looped)
        {
            ResetCurrentAnim();
            Visible = true;
            position.X = x * 48;
            position.Y = y * 48;
            this.anims = new Dictionary<string, spriteInfo>();
            AddAnim(aname, frames, speed, looped);
            sprite = new WPFObjects.PictureWPF(position, anims[aname].frames[0]);
            SetPos(position);
        }
        
        public bool PtInside(double x, double y)
        {
            return LAEngine.PtInside(x, y, this.sprite);
        }
        
        public void AddAnim(string aname, string[] frames, int speed, bool looped)
        {
            var inf = new spriteInfo();
            inf.frames = frames;
            inf.speed = speed;
            inf.isLoop = looped;
            // Dictionary.Add throws ArgumentException when the name is already in use.
            this.anims.Add(aname, inf);
        }
        
        /// <summary>
        /// An unknown name throws KeyNotFoundException from the dictionary. The previous timer is
        /// stopped first so that two timers never advance one sprite; a single-frame animation gets
        /// no timer and is drawn once.
        /// </summary>
        public void PlayAnim(string aname)
        {
            curAnim = anims[aname];
            if (updater != null) updater.Stop();
            frameNum = 0;
            if (curAnim.frames.Length > 1)
            {
                updater = new Timer(curAnim.speed, UpdateFrame);
                updater.Start();
            }
            ChangeSprite();
        }
        
        /// <summary>
        /// After this the sprite field is null, so Pos returns (0,0); the timer is stopped so
        /// UpdateFrame no longer rebuilds the picture.
        /// </summary>
        public void Destroy()
        {
            sprite.Destroy();
            sprite = null;
            if (updater != null) updater.Stop();
        }
        
        public Point Pos
        {
            get
            {
                return GetPos();
            }
            set
            {
                SetPos(value);
            }
        }

        public int CurrentFrameCount
        {
            get
            {
                return GetFrameCount();
            }
        }

        public bool Visible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                // Shown or hidden at once, not only at the next frame change.
                if (sprite != null) sprite.Visible = value;
            }
        }
        
        protected internal LSprite()
        {
            ResetCurrentAnim();
        }
        
        protected internal WPFObjects.PictureWPF Picture
        {
            get
            {
                return sprite;
            }
            set
            {
                sprite = value;
            }
        }
        
        /// <summary>
        /// Sets the flag without touching the picture, unlike Visible.
        /// </summary>
        protected internal bool VisibleState
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
            }
        }
        
        /// <summary>
        /// Keeps the left-top corner rather than the centre, so frames of different pixel sizes
        /// stay anchored at that corner; the new picture takes the frame image's pixel size.
        /// </summary>
        protected internal void RecreatePicture()
        {
            Point p = sprite.LeftTop;
            sprite.Destroy();
            sprite = new WPFObjects.PictureWPF(p, curAnim.frames[frameNum]);
        }
        
        static LSprite()
        {
        }
    }

    /// <summary>
    /// One cell of the level grid: two flags and the object placed there.
    /// </summary>
    public struct levelGridRecord
    {
        public bool CantGet;
        public bool CanUse;
        public IUseObject GridObject;
        public void ResetRecord()
        {
        }
        
        public void ValidateRecord()
        {
        }
        
        public levelGridRecord()
        {
            ResetRecord();
        }
        
        public static bool operator == (levelGridRecord a, levelGridRecord b)
        {
            if (a.CantGet != b.CantGet) return false;
            if (a.CanUse != b.CanUse) return false;
            // GridObject is compared by reference through the interface.
            if (a.GridObject != b.GridObject) return false;
            return true;
        }
        
        public static bool operator != (levelGridRecord a, levelGridRecord b)
        {
            if (a.CantGet != b.CantGet) return true;
            if (a.CanUse != b.CanUse) return true;
            if (a.GridObject != b.GridObject) return true;
            return false;
        }
        
        static levelGridRecord()
        {
        }
    }

    public sealed partial class levelGridArr
    {
        /// <summary>
        /// Valid indices run from 0 to 15, sixteen entries in all. NullBasedArray starts at 0, so
        /// the indexer subtracts LowerIndex, which is 0 here.
        /// </summary>
        public const int LowerIndex = 0;
        public const int UpperIndex = 15;
        public LevelGrid[] NullBasedArray;
        
        public levelGridArr()
        {
            // Every slot starts with its own new LevelGrid, so no entry is null after
            // construction.
            this.NullBasedArray = new LevelGrid[UpperIndex - LowerIndex + 1];
            for (int i = LowerIndex; i <= UpperIndex; i++)
              this.NullBasedArray[i] = new LevelGrid();
        }
        
        public levelGridArr Clone()
        {
            levelGridArr result = new levelGridArr();
            for (int i = LowerIndex; i <= UpperIndex; i++)
              result.NullBasedArray[i] = this.NullBasedArray[i].Clone();
            return result;
        }
        
        [System.Runtime.CompilerServices.IndexerName("index")]
        internal LevelGrid this[int param]
        {
            get
            {
                // Returns the stored entry itself, so changes made through it reach the grid.
                return this.NullBasedArray[param - LowerIndex];
            }
            set
            {
                // Stores a clone, so later changes to the assigned value leave the grid unchanged.
                this.NullBasedArray[param - LowerIndex] = value.Clone();
            }
        }
        
        public static bool operator == (levelGridArr a, levelGridArr b)
        {
            // Compares entries in order with LevelGrid's != and stops at the first difference;
            // neither side may be null.
            for (int i = LowerIndex; i <= UpperIndex; i++)
              if (a.NullBasedArray[i] != b.NullBasedArray[i]) return false;
            return true;
        }
        
        public static bool operator != (levelGridArr a, levelGridArr b)
        {
            for (int i = LowerIndex; i <= UpperIndex; i++)
              if (a.NullBasedArray[i] != b.NullBasedArray[i]) return true;
            return false;
        }
        
        static levelGridArr()
        {
        }
    }

    /// <summary>
    /// Static game state shared by every caller: the player, the level grid, and the pictures for
    /// the level, its label, combat and transitions.
    /// </summary>
    public static class LAGD
    {
        internal static IPlayerWorld player;
        internal static levelGridArr levelGrid;
        internal static WPFObjects.PictureWPF levelPicture;
        internal static WPFObjects.RectangleWPF levelLabel;
        internal static WPFObjects.PictureWPF combatPic;
        internal static ITransitionPic transPic;
        public static void ResetState()
        {
        }
        
        public static IPlayerWorld Player
        {
            get
            {
                return player;
            }
            set
            {
                player = value;
            }
        }

        public static levelGridArr Grid
        {
            get
            {
                return levelGrid;
            }
            set
            {
                // Stores a copy; a null value throws NullReferenceException from Clone.
                levelGrid = value.Clone();
            }
        }

        public static WPFObjects.PictureWPF LevelPic
        {
            get
            {
                return levelPicture;
            }
            set
            {
                levelPicture = value;
            }
        }

        public static WPFObjects.RectangleWPF LevelLabel
        {
            get
            {
                return levelLabel;
            }
            set
            {
                levelLabel = value;
            }
        }

        public static WPFObjects.PictureWPF CombatPic
        {
            get
            {
                return combatPic;
            }
            set
            {
                combatPic = value;
            }
        }

        public static ITransitionPic TransPic
        {
            get
            {
                return transPic;
            }
            set
            {
                transPic = value;
            }
        }
        
        static LAGD()
        {
            // Gives the grid a 16-entry default, so Grid is not null before its first assignment.
            if (LAGD.levelGrid is null)
              LAGD.levelGrid = new levelGridArr();
        }
    }

    /// <summary>
    /// Instances carry no state of their own; the enemy list and the current selection are static
    /// and shared by every BattleEntity.
    /// </summary>
    public class BattleProcessor
    {
        internal static IBattleEntity[] enemyList;
        internal static IBattleEntity selected;
        public void ResetState()
        {
        }
        
        public static IBattleEntity[] EnemyList
        {
            get
            {
                return enemyList;
            }
            set
            {
                enemyList = value;
            }
        }

        public static IBattleEntity selectedEnemy
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }
        
        public BattleProcessor()
        {
            ResetState();
        }
        
        static BattleProcessor()
        {
        }
    }

    /// <summary>
    /// Battle participant with hit points, attack damage and a sprite. Each instance listens to the
    /// shared mouse-down event so it can become the selected target.
    /// </summary>
    public class BattleEntity : IBattleEntity
    {
        internal string name;
        internal int hp;
        internal int attackDmg;
        internal int agility;
        internal int actionPoint;
        internal LSprite Sprite;
        internal bool thisLock;
        internal WPFObjects.PictureWPF circlePic;
        public void EnsureName()
        {
            if (string.IsNullOrEmpty(name))
                name = "";
        }
        
        /// <summary>
        /// On button code 1 over the sprite, while this entity is not already selected, the
        /// previous selection loses its circle and lock. A circle picture is placed 20 left of and
        /// 50 below the sprite centre, and this entity becomes BattleProcessor.selected. ThisLock
        /// keeps a second click on the same entity from stacking circles.
        /// </summary>
        internal void SelectOnClick(double x, double y, int mousebutton)
        {
            if ((mousebutton==1 )&& Sprite.PtInside(x, y) && (ThisLock==false))
            {
            	// Prints the name and then the sprite centre on each selection.
            	PABCSystem.PABCSystem.Writeln(Pname);
                if (BattleProcessor.selected!=null){BattleProcessor.selected.CirclePic.Destroy();BattleProcessor.selected.ThisLock=false;}
            	PABCSystem.PABCSystem.Writeln(Sprite.Pos);
              	CirclePic = new PictureWPF(Sprite.Pos.X-20,Sprite.Pos.Y+50,"img\\enemy\\circle.png");
              	ThisLock=true;
              	BattleProcessor.selected = this ;
            }      
        }

        public BattleEntity()
        {
            EnsureName();
          	// Every entity receives every mouse-down until Destroy unsubscribes it, and each one
          	// tests the hit against its own sprite.
          	WPFObjects.WPFObjects.OnMouseDown += SelectOnClick;
        }

        public void Destroy()
        {
            WPFObjects.WPFObjects.OnMouseDown -= SelectOnClick;
            if (circlePic != null) circlePic.Destroy();
            // Sprite must be set before Destroy, because it is called here without a null check.
            Sprite.Destroy();
        }

        public void Death()
        {
            Sprite.PlayAnim("Death");
        }

        public void Damage(int Dmg)
        {
            hp -= Dmg;
            // The Death animation plays once hp reaches 0 or less, and again on each later hit;
            // with hp 10, a hit of 12 leaves -2 and plays it.
            if (hp <= 0)
            {
                Death();
            }       
        }

        public void Attack(IBattleEntity E)
        {
            // The damage is applied at once, not at the end of the animation. The sprite needs an
            // anim named exactly "Attack", as both enemies add.
            Sprite.PlayAnim("Attack");
            E.Damage(attackDmg);
        }

        public string Pname
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public bool ThisLock
        {
            get
            {
                return thisLock;
            }
            set
            {
                thisLock = value;
            }
        }

        public WPFObjects.PictureWPF CirclePic
        {
            get
            {
                return circlePic;
            }
            set
            {
                circlePic = value;
            }
        }
        
        static BattleEntity()
        {
        }
    }
}
