/*
 * Process-wide static state: a semaphore admitting one holder at a time, and a settable timestamp
 * that holds DateTime.MinValue, earlier than any real time, until it is first set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Threading;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Controls;
using MathNet.Numerics.Distributions;
using System.Reactive.Subjects;
using Vortice.Mathematics;
using NWaves.Effects;

namespace YukkuriMovieMaker.Voice;
class KoemotionSharedStore
{
    public static SemaphoreSlim Semaphore { get; } = new(1);
    public static DateTime LastTime { get; set; } = DateTime.MinValue;
}
