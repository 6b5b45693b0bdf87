/*
 * Renders a layered image file into one Direct2D bitmap the size of the document. The file is
 * parsed into a folder tree, the chosen layers are marked visible, and the tree is drawn in
 * stacking order with each item's blend mode, opacity, layer mask and clipping. A pass-through
 * folder draws its children straight onto its parent's bitmap; any other folder draws them into an
 * offscreen bitmap, then composites that bitmap onto the parent as one image. Every draw uses one
 * shared set of Direct2D effects, which Draw connects and disconnects on each call, so draws must
 * run one at a time. Afterwards, cached data of layers that ended up hidden is cleared.
 */
using System.Numerics;

using PsdParser;
using PsdParser.AdditionalLayerInformations;
using BlendMode = PsdParser.BlendMode;

using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;

using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Plugin.FileSource.Psd
{
    /// <summary>
    /// Plugin entry point; the static overloads can also be called directly with a chosen layer set
    /// or an already parsed folder.
    /// </summary>
    public class PsdFileSourcePlugin : IImageFileSourcePlugin
    {
        public string Name => "PsdFileSourceReader";
        /// <summary>
        /// Renders with the visibility already stored in the file; any failure inside comes back as
        /// null.
        /// </summary>
        public ID2D1Bitmap CreateBitmap(IGraphicsDevicesAndContext devices, string filePath)
        {
            return CreateBitmap(devices, filePath, null);
        }

        /// <summary>
        /// When activeLayers is given it replaces the folder's visibility; when null, the folder's
        /// own enabled items are read and applied again unchanged. The file is closed when the
        /// method returns, and any exception during parsing or drawing becomes a null result.
        /// </summary>
        public static ID2D1Bitmap? CreateBitmap(IGraphicsDevicesAndContext devices, string filePath, IEnumerable<string>? activeLayers)
        {
            var d2dBitmap = (ID2D1Bitmap?)null;
            try
            {
                using var psdFile = new PsdFile(filePath);
                var psdFolder = PsdFolder.Parse(psdFile);

                psdFolder.SetEnableItems(activeLayers ?? psdFolder.GetEnableItems());

                return CreateBitmap(devices,psdFolder,psdFile.Header.Width,psdFile.Header.Height);
            }
            catch
            {
                d2dBitmap?.Dispose();
                return null;
            }
        }
        /// <summary>
        /// Allocates the output bitmap at the given size as a render target and draws the folder
        /// tree into it with one effect set and a starting opacity of 1. It then clears caches of
        /// hidden layers. The caller owns the returned bitmap; on failure it is disposed and null
        /// is returned.
        /// </summary>
        public static ID2D1Bitmap? CreateBitmap(IGraphicsDevicesAndContext devices,PsdFolder folder ,int width,int height)
        {
            var d2dBitmap = (ID2D1Bitmap?)null;

            try
            {
                var deviceContext = devices.DeviceContext;
                d2dBitmap = deviceContext.CreateEmptyBitmap(width, height,
                    BitmapOptions.Target, Format.B8G8R8A8_UNorm);
                using var layerEffects = new LayerEffects(deviceContext);
                var layerResources = new LayerResources(layerEffects, 1);
                // The root draws onto d2dBitmap itself. The bitmap it returns only serves as a
                // clipping base for siblings, and the root has none, so it is released here.
                DrawFolder( deviceContext, d2dBitmap, folder, layerResources, null, default).bitmap?.Dispose();

                ClearCache(folder,true);

                return d2dBitmap;
            }
            catch
            {
                d2dBitmap?.Dispose();
                return null;
            }
        }

        // 重い処理
        private static (ID2D1Bitmap? bitmap,Vector2 offset) DrawFolder(
            ID2D1DeviceContext6 deviceContext,
            ID2D1Bitmap target,
            PsdFolder folder,
            LayerResources layerResources,
            ID2D1Bitmap? clippingMaskBitmap,
            Vector2 clippingMaskOffset)
        {

            // Blend mode prefers the section divider's setting, then the record's own; a folder
            // with no record draws as Normal.
            var blendMode = folder.LayerRecordAndImage?.Record.AdditionalLayerInformations.OfType<SectionDividerSetting>().FirstOrDefault()?.BlendMode
                          ?? folder.LayerRecordAndImage?.Record.BlendMode
                          ?? BlendMode.Normal;
            // The record's 0–255 opacity is scaled to 0–1 and multiplied by the inherited value:
            // 128 under an inherited 0.5 gives about 0.502 × 0.5 ≈ 0.251. With no record the
            // inherited value is used as is.
            var opacity = (folder.LayerRecordAndImage?.Record.Opacity / 255f ?? 1f) * layerResources.Opacity;

            var size = target.PixelSize;


            // A pass-through folder reuses the parent's target, so no offscreen bitmap is made or
            // disposed for it.
            var bitmap = blendMode == BlendMode.PassThrough
                ? target
                : deviceContext.CreateEmptyBitmap(size.Width, size.Height,
                    BitmapOptions.Target, Format.B8G8R8A8_UNorm);

            var layerMaskBuffer = folder.LayerMaskBuffer;
            using var maskBitmap = layerMaskBuffer?.ToD2DBitmap(deviceContext);

            // tempBitmap and tempOffset hold the current clipping base, which is the image of the
            // last non-clipped item and its position. This method owns tempBitmap and disposes it
            // when it is replaced or when the loop ends.
            var tempBitmap = (ID2D1Bitmap?)null;
            var tempOffset = Vector2.Zero;
            var isBaseHidden = false;
            try
            {
                // Items are walked from last to first, so each base is drawn before the clipped
                // items that follow it.
                foreach (var item in folder.Items.AsEnumerable().Reverse())
                {
                    // A non-clipped item is the base for the clipped items above it. While the
                    // base is hidden or is a layer without pixels, those clipped items are skipped
                    // with it.
                    if (item.LayerRecordAndImage?.Record?.Clipping is not true)
                        isBaseHidden = item.IsEnabled is false || item is PsdLayer { LayerImageBuffer: null or { Width: 0 } or { Height: 0 } };
                    else if (isBaseHidden)
                        continue;

                    if (item.IsEnabled is false)
                    {
                        // A hidden item that is not clipped drops the base it would have been.
                        if (item.LayerRecordAndImage?.Record?.Clipping is not true)
                        {
                            tempBitmap?.Dispose();
                            tempBitmap = null;
                        }
                        continue;

                    }
                    
                    // Children of a pass-through folder carry the folder's opacity, because no
                    // offscreen pass exists to apply it later. Children of other folders draw at
                    // full opacity, and the folder's opacity is applied once when its bitmap is
                    // composited.
                    var childLayerResources = blendMode == BlendMode.PassThrough
                        ? layerResources with { Opacity = opacity }
                        : layerResources with { Opacity = 1 };

                    switch (item)
                    {
                        case PsdFolder childFolder:
                            {
                                var result = DrawFolder( deviceContext, bitmap, childFolder, childLayerResources, tempBitmap, tempOffset);
                                // A clipped child hands back the same base it received, and that
                                // base must stay alive. A different bitmap means a new base, so
                                // the old one is released.
                                if (result.bitmap != tempBitmap)
                                {
                                    tempBitmap?.Dispose();
                                }
                                tempBitmap = result.bitmap;
                                tempOffset = result.offset;
                                break;
                            }
                        case PsdLayer childLayer:
                            {
                                var result = DrawLayer( deviceContext, bitmap, childLayer, childLayerResources, tempBitmap, tempOffset);
                                // Same handoff as for folders: the layer's own image becomes the
                                // base for the clipped layers that follow it.
                                if (result.bitmap != tempBitmap)
                                {
                                    tempBitmap?.Dispose();
                                }
                                tempBitmap = result.bitmap;
                                tempOffset = result.offset;
                                break;
                            }
                    }
                }
                // A pass-through folder has already drawn everything onto the target, so there is
                // nothing to composite and no base to hand back.
                if (blendMode == BlendMode.PassThrough)
                {
                    return (null, Vector2.Zero);
                }


                // Child draws point the context at this folder's bitmap and reset it to null, so
                // the target is set again only now.
                deviceContext.Target = target;

                deviceContext.BeginDraw();

                // The offscreen bitmap spans the whole canvas, so it is drawn at the origin. The
                // folder mask keeps its canvas position, and a DefaultColor of 0 hides everything
                // outside the mask. The incoming base is applied only when this folder is itself
                // clipped.
                Draw(deviceContext, bitmap, new(0,0), maskBitmap,
                    layerMaskBuffer != null ? new(layerMaskBuffer.X,layerMaskBuffer.Y) : new(),
                    folder.LayerRecordAndImage?.Record.LayerMaskAndAdjustmentLayerData.DefaultColor == 0,
                    blendMode,
                    layerResources with { Opacity = opacity },
                    folder.LayerRecordAndImage?.Record.Clipping is true ? clippingMaskBitmap : null,
                    clippingMaskOffset);
                deviceContext.EndDraw();

                deviceContext.Target = null;
            }
            finally
            {
                // Runs on a normal finish, on the pass-through return and on an exception, so the
                // last base never outlives this call.
                tempBitmap?.Dispose();
            }

            // A clipped folder is not a new base, so its offscreen bitmap is released and the base
            // it was given goes back unchanged, which passes the caller's identity check.
            // Otherwise the offscreen bitmap, placed at the origin, becomes the caller's base and
            // belongs to the caller.
            if (folder.LayerRecordAndImage?.Record?.Clipping is true)
            {
                bitmap.Dispose();
                return (clippingMaskBitmap, clippingMaskOffset);
            }
            else
            {
                return (bitmap, Vector2.Zero);
            }

        }
        // 重い処理
        private static (ID2D1Bitmap? bitmap,Vector2 offset) DrawLayer(
            ID2D1DeviceContext6 deviceContext,
            ID2D1Bitmap target,
            PsdLayer layer,
            LayerResources layerResources,
            ID2D1Bitmap? clippingMaskBitmap,
            Vector2 clippingMaskOffset)
        {
            // Draws one layer onto target and returns its image as a clipping base. A layer
            // without a record cannot be drawn; the exception ends the whole render, and the
            // public CreateBitmap turns it into null.
            if (layer.LayerRecordAndImage is null)
                throw new NullReferenceException("LayerRecordAndImage is null");

            var layerRecord = layer.LayerRecordAndImage.Record;

            var blendMode = layerRecord.BlendMode;
            // The inherited value already includes every pass-through folder above. A record of
            // 255 under an inherited 1 gives exactly 1, which lets Draw skip the opacity step.
            var layerOpacity = (layerRecord.Opacity / 255f) * layerResources.Opacity;

            var imageData = layer.LayerImageBuffer;
            var maskData = layer.LayerMaskBuffer;

            // The image is not disposed here because it may be returned as the clipping base. The
            // mask is only needed for this draw.
            var imageBitmap = imageData?.ToD2DBitmap(deviceContext);
            using var maskBitmap = maskData?.ToD2DBitmap(deviceContext);

            var offset = new Vector2(0, 0);

            // BeginDraw and EndDraw run even when the layer has no pixel buffer, in which case
            // nothing is drawn.
            deviceContext.Target = target;
            deviceContext.BeginDraw();

            if (imageData is not null && imageBitmap != null)
            {
                // Draw expects positions relative to the image, so the mask and base are moved
                // into the image's space. An image at (10, 20) with a mask at (15, 20) gives a
                // mask offset of (5, 0). A folder base at (0, 0) gives a clipping offset of (-10,
                // -20).
                offset = new(imageData.X,imageData.Y);
                Draw(deviceContext, imageBitmap, offset, maskBitmap,
                    new Vector2(maskData?.X ?? 0, maskData?.Y ?? 0) - offset,
                    layer.LayerRecordAndImage.Record.LayerMaskAndAdjustmentLayerData.DefaultColor == 0,
                    blendMode, layerResources with { Opacity = layerOpacity },
                    layer.LayerRecordAndImage.Record.Clipping ? clippingMaskBitmap : null,
                    clippingMaskOffset - offset);
            }
            deviceContext.EndDraw();
            deviceContext.Target = null;
            // A clipped layer keeps the incoming base and releases its own image. A non-clipped
            // layer returns its image and offset as the new base, or null with offset (0, 0) when
            // it has no pixels.
            if (layer.LayerRecordAndImage.Record.Clipping is true)
            {
                imageBitmap?.Dispose();
                return (clippingMaskBitmap, clippingMaskOffset);
            }
            else
            {
                return (imageBitmap, offset);
            }

        }

        /// <summary>
        /// Composites one image onto the context's current target at vector. It applies the layer
        /// mask, then the clipping base, then opacity, and finally the blend mode. The effect
        /// objects are shared by every call, so each call connects their inputs, draws, and then
        /// clears them. Must be called between BeginDraw and EndDraw.
        /// </summary>
        private static void Draw( 
            ID2D1DeviceContext6 deviceContext,
            ID2D1Image image,Vector2 vector,
            ID2D1Image? opacityMask, Vector2 maskOffset,bool isBlackMask,
            BlendMode blendMode,
            LayerResources layerResources,
            ID2D1Bitmap? clippingMaskBitmap, Vector2 clippingMaskOffset)
        {
            var opacity = layerResources.LayerEffects.OpacityEffect;
            var flood = layerResources.LayerEffects.FloodEffect;
            var composite = layerResources.LayerEffects.CompositeEffect;
            var affine = layerResources.LayerEffects.AffineTransform2DEffect;
            var alphaMask = layerResources.LayerEffects.AlphaMaskEffect;
            var clipping = layerResources.LayerEffects.ClippingEffect;
            var clippingOffset = layerResources.LayerEffects.ClippingOffsetEffect;

            // Each effect output chosen as effectedImage stays alive until the draw is issued and
            // is released when the method exits.
            using var disposer = new DisposeCollector();

            var effectedImage = image;

            if (opacityMask is not null)
            {
                // An opaque white flood is the backdrop for the mask. SourceCopy keeps only the
                // mask, so pixels outside its bounds become transparent and are hidden.
                // BoundedSourceCopy copies the mask only inside its bounds and leaves white
                // elsewhere, so those pixels stay visible.
                flood.Color = new(1,1,1,1);
                composite.Mode = isBlackMask ? CompositeMode.SourceCopy : CompositeMode.BoundedSourceCopy;

                // Output hands back a new reference, so it is released as soon as the next effect
                // holds it as input.
                using (var i = flood.Output)
                    composite.SetInput(0, i);
                composite.SetInput(1, opacityMask);

                using (var i = composite.Output)
                    affine.SetInput(0, i);
                // The image enters the alpha mask at the origin and is placed at vector only when
                // drawn, so the mask shift is relative to the image.
                affine.TransformMatrix = Matrix3x2.CreateTranslation(maskOffset);

                alphaMask.SetInput(0, image);
                using (var i = affine.Output)
                    alphaMask.SetInput(1, i);

                effectedImage = alphaMask.Output;
                disposer.Collect(effectedImage);
            }
            if (clippingMaskBitmap is not null)
            {
                // The base is shifted into the image's space by the offset the caller computed,
                // then given to the clipping effect as its second input.
                clippingOffset.SetInput(0, clippingMaskBitmap);
                clippingOffset.TransformMatrix = Matrix3x2.CreateTranslation(clippingMaskOffset);

                clipping.SetInput(0, effectedImage);
                using (var i = clippingOffset.Output)
                    clipping.SetInput(1, i);

                effectedImage = clipping.Output;
                disposer.Collect(effectedImage);
            }
            // Opacity runs from 0 to 1, so only a fully opaque image skips this step.
            if (layerResources.Opacity != 1)
            {
                opacity.SetInput(0, effectedImage);
                opacity.Value = layerResources.Opacity;
                effectedImage = opacity.Output;

                disposer.Collect(effectedImage);
            }


            // Normal and PassThrough use plain source-over. Every other listed mode maps by name
            // to a Direct2D blend mode, except Divide, which maps to Division. A value not listed
            // here draws nothing.
            switch (blendMode) {
                case BlendMode.Normal:
                case BlendMode.PassThrough:
                    deviceContext.DrawImage(effectedImage, vector, InterpolationMode.Linear, CompositeMode.SourceOver);
                    break;
                case BlendMode.Dissolve:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Dissolve, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Darken:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Darken, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Multiply:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Multiply, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.ColorBurn:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.ColorBurn, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.LinearBurn:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.LinearBurn, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.DarkerColor:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.DarkerColor, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Lighten:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Lighten, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Screen:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Screen, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.ColorDodge:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.ColorDodge, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.LinearDodge:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.LinearDodge, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.LighterColor:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.LighterColor, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Overlay:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Overlay, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.SoftLight:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.SoftLight, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.HardLight:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.HardLight, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.VividLight:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.VividLight, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.LinearLight:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.LinearLight, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.PinLight:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.PinLight, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.HardMix:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.HardMix, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Difference:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Difference, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Exclusion:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Exclusion, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Subtract:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Subtract, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Divide:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Division, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Hue:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Hue, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Saturation:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Saturation, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Color:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Color, vector, null, InterpolationMode.Linear);
                    break;
                case BlendMode.Luminosity:
                    deviceContext.BlendImage(effectedImage, Vortice.Direct2D1.BlendMode.Luminosity, vector, null, InterpolationMode.Linear);
                    break;
            }

            // Clearing the inputs frees this call's images from the shared effects, so bitmaps the
            // callers dispose are not held, and the next call starts unconnected. The flood effect
            // has no input to clear.
            composite.SetInput(0, null);
            composite.SetInput(1, null);
            affine.SetInput(0, null);
            alphaMask.SetInput(0, null);
            alphaMask.SetInput(1, null);
            opacity.SetInput(0, null);
            clipping.SetInput(0, null);
            clipping.SetInput(1, null);
            clippingOffset.SetInput(0, null);
        }

        /// <summary>
        /// Walks the tree with each item's effective visibility, which is false when the item or
        /// any ancestor is disabled. ClearCache is called on every layer that is not effectively
        /// visible, while visible layers keep their data. Folders are always recursed into, so a
        /// hidden folder clears its whole subtree.
        /// </summary>
        private static void ClearCache(PsdFolder folder,bool isParentEnabled)
        {
            foreach (var child in folder.Items)
            {
                var enabled = child.IsEnabled && isParentEnabled;
                switch (child)
                {
                    case PsdFolder childFolder:
                        ClearCache(childFolder, enabled);
                        break;
                    case PsdLayer childLayer:
                        if (!enabled)
                        {
                            childLayer.ClearCache();
                        }
                        break;
                }
            }
        }
    }
}
