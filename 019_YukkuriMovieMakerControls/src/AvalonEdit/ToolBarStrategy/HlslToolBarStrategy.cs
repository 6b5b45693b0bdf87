/*
 * Supplies the HLSL editor's only toolbar group, which has three commands: import a pixel shader
 * file, export the text to a file, and reset the text to a starter shader. Each command can always
 * execute. Each does nothing unless its parameter is a ToolBarCommandParameter, whose Text is read
 * as the editor's content and assigned to replace it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy
{
    public class HlslToolBarStrategy : IToolBarStrategy
    {
        public IEnumerable<ToolBarGroup> GetToolBarGroups()
        {
            return [new ToolBarGroup([
                new ToolBarItem(
                    Texts.Import,
                    Application.Current.FindResource("import"),
                    new ActionCommand(
                        _ => true,
                        x => {
                            // The parameter is the only channel to the editor text, so any other
                            // object, including null, makes the command do nothing.
                            if (x is not ToolBarCommandParameter p) {
                                return;
                            }
                            Settings.FileSettings.Default.Groups.PixelShaderSource.CreateDialogFilter();
                            var ofd = Settings.FileSettings.Default.Groups.PixelShaderSource.CreateFileDialog<OpenFileDialog>();
                            // ShowDialog returns a nullable bool, so comparing with true treats
                            // both Cancel and a null result as no file chosen.
                            if (ofd.ShowDialog() != true) {
                                return;
                            }
                            // Shift-JIS is not among .NET Core's built-in encodings, so the
                            // code-pages provider must be registered before GetEncoding can find
                            // it.
                            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                            var sjis = Encoding.GetEncoding("shift-jis");
                            using var fs = new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read);
                            // Files without a byte order mark are read as Shift-JIS.
                            using var sr = new StreamReader(fs, sjis);
                            var text = sr.ReadToEnd();
                            p.Text = text;
                        }
                    )
                ),
                new ToolBarItem(
                    Texts.Export,
                    Application.Current.FindResource("export"),
                    new ActionCommand(
                        _ => true,
                        x => {
                            if (x is not ToolBarCommandParameter p) {
                                return;
                            }
                            // The suggested file name is the localized default project name with
                            // an .hlsl extension.
                            var sfd = Settings.FileSettings.Default.Groups.PixelShaderSource.CreateFileDialog<SaveFileDialog>(Texts.DefaultProjectFileName + ".hlsl");
                            if (sfd.ShowDialog() != true) {
                                return;
                            }
                            // FileMode.Create overwrites an existing file. The text is written
                            // as UTF-8 with a BOM, so that import decodes it by that mark.
                            using var fs = new FileStream(sfd.FileName, FileMode.Create, FileAccess.Write);
                            using var sw = new StreamWriter(fs, new UTF8Encoding(true));
                            sw.Write(p.Text);
                        }
                    )
                ),
                new ToolBarItem(
                    Texts.Clear,
                    Application.Current.FindResource("Delete"),
                    new ActionCommand(
                        _ => true,
                        x => {
                            if (x is not ToolBarCommandParameter p) {
                                return;
                            }
                            // Clearing throws away the current text, so it runs only after the
                            // user presses OK. Cancel or closing the box leaves the text as it
                            // was.
                            if(MessageBox.Show(Texts.ConfirmClearInputTextDialogMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK) {
                                return;
                            }
                            // Resets the editor to a minimal pass-through shader. It samples the
                            // input texture at the pixel's UV and returns that colour unchanged,
                            // and it declares six floats packed into registers c0 and c1.
                            p.Text =
"""
Texture2D InputTexture : register(t0);
SamplerState InputSampler : register(s0);
cbuffer constants : register(b0)
{
	float time: packoffset(c0.x);
	float duration: packoffset(c0.y);
	float value0 : packoffset(c0.z);
	float value1 : packoffset(c0.w);
	float value2 : packoffset(c1.x);
	float value3 : packoffset(c1.y);
}; 

float4 main(float4 pos : SV_POSITION, float4 posScene : SCENE_POSITION, float4 uv : TEXCOORD0) : SV_Target
{
	float4 color = InputTexture.Sample(InputSampler, uv.xy);
	return color;
};
""";
                        }
                    )
                ),
            ])];
        }
    }

    /// <summary>
    /// Carries the editor text into and out of the toolbar commands, which read and assign Text
    /// directly.
    /// </summary>
    class ToolBarCommandParameter
    {
        public string Text { get; set; }
    }
}
