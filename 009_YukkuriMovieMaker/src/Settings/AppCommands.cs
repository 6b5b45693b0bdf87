/*
 * Defines the application's command identifiers as shared static instances. Each nested sealed
 * record passes its own CommandType to MultiParameterCommandId and implements ICommandId<T> once
 * per accepted parameter type, so one id is typed for several kinds of argument. RenameTemplate
 * instead uses the single-parameter CommandId<ItemTemplate>. The class adds no behavior beyond
 * what it inherits from Commands.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.ViewModels.CommandParameter;

namespace YukkuriMovieMaker.Settings
{
    internal abstract class AppCommands : Commands
    {
        /// <summary>
        /// Typed for both an IItem and a Point, and both interfaces share the one DeleteItemSpace
        /// command type.
        /// </summary>
        internal sealed record DeleteItemSpaceCommandId : MultiParameterCommandId, ICommandId<IItem>, ICommandId<Point>
        {
            /// <summary>
            /// SetsRequiredMembers tells the compiler that this constructor satisfies every
            /// required member, so the static fields below can be created with a bare new() and no
            /// object initializer. Without it, those initializations would fail to compile if the
            /// base declares required members.
            /// </summary>
            [SetsRequiredMembersAttribute]
            public DeleteItemSpaceCommandId() : base(CommandType.DeleteItemSpace)
            {
            }
        }

        /// <summary>
        /// Accepts either one item or a sequence of items, the same pairing ScrollToItemCommandId
        /// uses.
        /// </summary>
        internal sealed record SelectItemCommandId : MultiParameterCommandId, ICommandId<IItem>, ICommandId<IEnumerable<IItem>>
        {
            [SetsRequiredMembersAttribute]
            public SelectItemCommandId() : base(CommandType.SelectItem)
            {
            }
        }

        /// <summary>
        /// NoParameter is one of the accepted types, so this id can be used with no argument as
        /// well as with a string or an AddVoiceItemCommandParameter.
        /// </summary>
        internal sealed record AddVoiceItemCommandId : MultiParameterCommandId, ICommandId<NoParameter>, ICommandId<string>, ICommandId<AddVoiceItemCommandParameter>
        {
            [SetsRequiredMembersAttribute]
            public AddVoiceItemCommandId() : base(CommandType.AddVoiceItem)
            {
            }
        }

        /// <summary>
        /// Accepts the same parameter types as AddFaceItemCommandId but passes a different
        /// CommandType, so the two ids stay distinct.
        /// </summary>
        internal sealed record AddTachieItemCommandId : MultiParameterCommandId, ICommandId<NoParameter>, ICommandId<AddCharacterItemCommandParameter>
        {
            [SetsRequiredMembersAttribute]
            public AddTachieItemCommandId() : base(CommandType.AddTachieItem)
            {
            }
        }

        internal sealed record AddFaceItemCommandId : MultiParameterCommandId, ICommandId<NoParameter>, ICommandId<AddCharacterItemCommandParameter>
        {
            [SetsRequiredMembersAttribute]
            public AddFaceItemCommandId() : base(CommandType.AddFaceItem)
            {
            }
        }

        internal sealed record SaveTemplateCommandId : MultiParameterCommandId, ICommandId<NoParameter>, ICommandId<ItemTemplateGroup>
        {
            [SetsRequiredMembersAttribute]
            public SaveTemplateCommandId() : base(CommandType.SaveTemplate)
            {
            }
        }

        internal sealed record DeleteTemplateCommandId : MultiParameterCommandId, ICommandId<ItemTemplate>, ICommandId<IEnumerable<ItemTemplate>>
        {
            [SetsRequiredMembersAttribute]
            public DeleteTemplateCommandId() : base(CommandType.DeleteTemplate)
            {
            }
        }

        internal sealed record ExportItemTemplateCommandId : MultiParameterCommandId, ICommandId<NoParameter>, ICommandId<IEnumerable<ItemTemplate>>
        {
            [SetsRequiredMembersAttribute]
            public ExportItemTemplateCommandId() : base(CommandType.ExportItemTemplate)
            {
            }
        }

        /// <summary>
        /// Accepts three kinds of template argument: a dedicated parameter object, a single
        /// template, or a sequence of templates.
        /// </summary>
        internal sealed record AddTemplateItemCommandId : MultiParameterCommandId, ICommandId<AddTemplateItemCommandParameter>, ICommandId<ItemTemplate>, ICommandId<IEnumerable<ItemTemplate>>
        {
            [SetsRequiredMembersAttribute]
            public AddTemplateItemCommandId() : base(CommandType.AddTemplateItem)
            {
            }
        }

        internal sealed record ScrollToItemCommandId : MultiParameterCommandId, ICommandId<IItem>, ICommandId<IEnumerable<IItem>>
        {
            [SetsRequiredMembersAttribute]
            public ScrollToItemCommandId() : base(CommandType.ScrollToItem)
            {
            }
        }

        internal sealed record GenerateScenarioLineByAICommandId : MultiParameterCommandId, ICommandId<NoParameter>, ICommandId<SerifInputRowViewModel>
        {
            [SetsRequiredMembersAttribute]
            public GenerateScenarioLineByAICommandId() : base(CommandType.GenerateScenarioLineByAI)
            {
            }
        }

        /// <summary>
        /// Takes arrays rather than IEnumerable sequences of items, video effects or audio effects.
        /// </summary>
        internal sealed record AddYMM4JsonCommandId : MultiParameterCommandId, ICommandId<IItem[]>, ICommandId<IVideoEffect[]>, ICommandId<IAudioEffect[]>
        {
            [SetsRequiredMembersAttribute]
            public AddYMM4JsonCommandId() : base(CommandType.AddYMM4Json)
            {
            }
        }

        /// <summary>
        /// Protected, so only derived classes can construct it; the ids themselves are reached
        /// through the static fields.
        /// </summary>
        protected AppCommands()
        {
        }

        /// <summary>
        /// Each field below holds a single instance created when AppCommands is statically
        /// initialized, and readonly keeps it from being replaced.
        /// </summary>
        internal static readonly DeleteItemSpaceCommandId DeleteItemSpace = new();

        internal static readonly SelectItemCommandId SelectItem = new();

        internal static readonly AddVoiceItemCommandId AddVoiceItem = new();

        internal static readonly AddTachieItemCommandId AddTachieItem = new();

        internal static readonly AddFaceItemCommandId AddFaceItem = new();

        internal static readonly SaveTemplateCommandId SaveTemplate = new();

        internal static readonly DeleteTemplateCommandId DeleteTemplate = new();

        /// <summary>
        /// This is the only single-parameter id here: it takes just an ItemTemplate and is built
        /// directly from CommandType.RenameTemplate instead of through a nested record.
        /// </summary>
        internal static readonly CommandId<ItemTemplate> RenameTemplate = new(CommandType.RenameTemplate);

        internal static readonly ExportItemTemplateCommandId ExportItemTemplate = new();

        internal static readonly AddTemplateItemCommandId AddTemplateItem = new();

        internal static readonly ScrollToItemCommandId ScrollToItem = new();

        internal static readonly GenerateScenarioLineByAICommandId GenerateScenarioLineByAI = new();

        internal static readonly AddYMM4JsonCommandId AddYMM4Json = new();
    }
}
