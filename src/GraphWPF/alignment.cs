using System.Windows;
using System.Windows.Controls;
using GraphWPF;
using WPFObjects;

namespace GraphWPF
{
	/// <summary>
	/// Выравнивание
	/// </summary>
	public enum Alignment 
	{
		/// <summary>
		/// Position of the text inside its object's bounding rectangle.
		/// </summary>
		LeftTop,	  //в левом верхнем углу
		CenterTop,	  //в верхней части по центру
		RightTop,	  //в верхнем правом углу
		LeftCenter,	  //в левой части по центру 
		Center,		  //по центру
		RightCenter,  //в правой части по центру
		LeftBottom,	  //в левом нижнем углу
		CenterBottom, //в нижней части по центру 
		RightBottom,  //в правом нижнем углу 
	};
	
	/// <summary>
	/// Начертание шрифта
	/// </summary>
	public enum FontStyle
	{
		/// <summary>
		/// Combines weight and slant; BoldItalic applies both.
		/// </summary>
		Normal,     //обычный
		Bold,       //полужирный
		Italic,     //курсив
		BoldItalic, //полужирный курсив
	};
}
