/*
 * Lists three shapes, Triangle, Rectangle and Arrow, as a public enum with localized names and
 * descriptions from Texts. Values are implicit, 0 to 2, so Triangle is the default, and inserting
 * a member shifts the values of those after it.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items;

public enum ArrowBarShapeType
{
	[Display(Name = nameof(Texts.ArrowBarShapeTypeTriangleName), Description = nameof(Texts.ArrowBarShapeTypeTriangleDesc), ResourceType = typeof(Texts))]
	Triangle,
	[Display(Name = nameof(Texts.ArrowBarShapeTypeRectangleName), Description = nameof(Texts.ArrowBarShapeTypeRectangleDesc), ResourceType = typeof(Texts))]
	Rectangle,
	[Display(Name = nameof(Texts.ArrowBarShapeTypeArrowName), Description = nameof(Texts.ArrowBarShapeTypeArrowDesc), ResourceType = typeof(Texts))]
	Arrow,
}
