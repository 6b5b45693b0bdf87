/*
 * Builds one toolbar group of three commands for an HLSL text editor. Import reads a chosen file
 * into the parameter's Text, export writes that Text to a chosen file, and clear replaces it with
 * a starter pixel shader after confirmation. Each command expects a ToolBarCommandParameter as its
 * command argument and returns without doing anything for any other argument. The group and item
 * classes only hold the items, tooltip, icon and command they are built with.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy;

public class HlslToolBarStrategy : IToolBarStrategy
{
    /// <summary>
    /// Each call creates new command instances and returns the items in a fixed order: import,
    /// export, clear. CanExecute is always true, so the buttons are never disabled.
    /// </summary>
    public IEnumerable<ToolBarGroup> GetToolBarGroups()
    {
        return
        [
            new(
            [
                new(Texts.Import, Application.Current.FindResource("MDI_Import"), new ActionCommand(
                    a => true,
                    a =>
                    {
                        // The editor text is read and written only through this parameter, so a
                        // missing or wrong argument makes the command a no-op.
                        if (a is not ToolBarCommandParameter parameter)
                        {
                            return;
                        }

                        SettingsBase<FileSettings>.Default.Groups.PixelShaderSource.CreateDialogFilter();
                        // The dialog's settings come from the pixel shader source file settings;
                        // import passes null where export passes a default file name.
                        var dialog = SettingsBase<FileSettings>.Default.Groups.PixelShaderSource.CreateFileDialog<OpenFileDialog>(null);
                        // ShowDialog returns a nullable bool, and only an explicit true goes on,
                        // so both cancelling and closing the dialog leave the text untouched.
                        if (dialog.ShowDialog() != true)
                        {
                            return;
                        }

                        // On .NET Core, legacy code pages such as Shift-JIS are available to
                        // GetEncoding only after this provider is registered; without it the next
                        // line fails.
                        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                        Encoding targetEncoding = Encoding.GetEncoding("shift-jis");

                        // Files without a byte order mark are read as Shift-JIS, so UTF-8 files
                        // without one that contain non-ASCII text are decoded incorrectly.
                        using (var fs = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read))
                        using (var sr = new StreamReader(fs, targetEncoding))
                        {
                            // The whole file is read into memory and replaces the current editor
                            // text completely.
                            var text = sr.ReadToEnd();
                            parameter.Text = text;
                        }
                    })),
                new(Texts.Export, Application.Current.FindResource("MDI_Export"), new ActionCommand(
                    a => true,
                    a =>
                    {
                        if (a is not ToolBarCommandParameter parameter)
                        {
                            return;
                        }

                        // The suggested file name is the localized default project name with an
                        // .hlsl extension.
                        var dialog = SettingsBase<FileSettings>.Default.Groups.PixelShaderSource.CreateFileDialog<SaveFileDialog>(Texts.DefaultProjectFileName + ".hlsl");
                        if (dialog.ShowDialog() != true)
                        {
                            return;
                        }

                        // FileMode.Create truncates an existing file, so an export overwrites
                        // rather than appends.
                        using var fs = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write);
                        // UTF-8 is written with a byte order mark so that import detects it
                        // instead of reading the file as Shift-JIS.
                        using var sw = new StreamWriter(fs, new UTF8Encoding(true));
                        sw.Write(parameter.Text);
                    })),
                new(Texts.Clear, Application.Current.FindResource("MDI_Delete"), new ActionCommand(
                    a => true,
                    a =>
                    {
                        if (a is not ToolBarCommandParameter parameter)
                        {
                            return;
                        }

                        // Only OK proceeds; Cancel or closing the box keeps the current text.
                        if (MessageBox.Show(Texts.ConfirmClearInputTextDialogMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                        {
                            return;
                        }

                        // The template declares the input texture at t0, the sampler at s0, and a
                        // constant buffer packing time, duration and value0 to value3 into c0 and
                        // c1. Its main function returns the input sample at uv unchanged, and
                        // lines end in CRLF.
                        parameter.Text = "Texture2D InputTexture : register(t0);\r\n" +
                            "SamplerState InputSampler : register(s0);\r\n" +
                            "cbuffer constants : register(b0)\r\n" +
                            "{\r\n" +
                            "\tfloat time: packoffset(c0.x);\r\n" +
                            "\tfloat duration: packoffset(c0.y);\r\n" +
                            "\tfloat value0 : packoffset(c0.z);\r\n" +
                            "\tfloat value1 : packoffset(c0.w);\r\n" +
                            "\tfloat value2 : packoffset(c1.x);\r\n" +
                            "\tfloat value3 : packoffset(c1.y);\r\n" +
                            "}; \r\n" +
                            "\r\n" +
                            "float4 main(float4 pos : SV_POSITION, float4 posScene : SCENE_POSITION, float4 uv : TEXCOORD0) : SV_Target\r\n" +
                            "{\r\n" +
                            "\tfloat4 color = InputTexture.Sample(InputSampler, uv.xy);\r\n" +
                            "\treturn color;\r\n" +
                            "};";
                    }))
            ])
        ];
    }
}

/// <summary>
/// Holds the editor text that the toolbar commands read from and assign to.
/// </summary>
internal class ToolBarCommandParameter
{
    public string Text { get; set; }
}

public class ToolBarGroup(IEnumerable<ToolBarItem> items)
{
    public IEnumerable<ToolBarItem> Items { get; } = items;
}

/// <summary>
/// An immutable toolbar entry; Icon is whatever object the resource lookup returned.
/// </summary>
public class ToolBarItem(string toolTip, object icon, ICommand command)
{
    public string ToolTip { get; } = toolTip;
    public object Icon { get; } = icon;
    public ICommand Command { get; } = command;
}
