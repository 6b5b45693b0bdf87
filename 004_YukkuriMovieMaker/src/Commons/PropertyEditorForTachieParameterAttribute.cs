/*
 * Obsolete base attribute that holds a character parameter object for tachie parameter editors and
 * exposes it through IPropertyEditorForTachieParameterAttribute.
 */
using System;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// TachieParameterエディター用のテンプレートとして使用できるようにするPropertyEditorAttribute
    /// </summary>
    [Obsolete("代わりにPropertyEditorAttributeまたはPropertyEditorAttribute2を継承し、別途IPropertyEditorForTachieParameterAttributeを実装してください。")]
    public abstract class PropertyEditorForTachieParameterAttribute : PropertyEditorAttribute, IPropertyEditorForTachieParameterAttribute
    {
        object? characterParameter = null;
        /// <summary>
        /// Starts as null and is written through the base class Set helper.
        /// </summary>
        public object? CharacterParameter { get => characterParameter; set => Set(ref characterParameter, value); }
    }
}
