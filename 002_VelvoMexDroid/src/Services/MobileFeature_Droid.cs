/*
 * Compresses a video on a background thread. The first video track is decoded straight onto the
 * input surface of an H.264 encoder, and a MediaMuxer writes the encoded frames into an MP4. The
 * first audio track is then copied sample by sample. Any exception yields false, and the finally
 * block releases every extractor, codec and muxer that was created.
 */
using System;
using System.Threading.Tasks;
using Android.Media;
using Java.Nio;
using VelvoMex.Dependencys;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.MobileFeature_Droid))]
namespace VelvoMex.Droid.Services
{
    public class MobileFeature_Droid : IMobileFeature
    {
        /// <summary>
        /// Re-encodes the video track as H.264 at a lower bit rate (the decoder draws straight onto
        /// the encoder's input surface) and copies the audio track as it is.
        /// </summary>
        public Task<bool> CompressVideo(string inputPath, string outputPath) => Task.Run(() =>
        {
            // Two extractors over one file keep separate read positions, so the video can be
            // drained before the audio is copied.
            MediaExtractor video = new MediaExtractor(), audio = new MediaExtractor();
            MediaCodec decoder = null, encoder = null;
            MediaMuxer muxer = null;
            try
            {
                video.SetDataSource(inputPath);
                audio.SetDataSource(inputPath);
                MediaFormat input = null, audioFormat = null;
                for (int i = 0; i < video.TrackCount; i++)
                {
                    var format = video.GetTrackFormat(i);
                    var mime = format.GetString(MediaFormat.KeyMime);
                    // Only the first video track and the first audio track are kept; a file with
                    // no video track leaves input null, which ends in false.
                    if (input == null && mime.StartsWith("video/")) { input = format; video.SelectTrack(i); }
                    else if (audioFormat == null && mime.StartsWith("audio/")) { audioFormat = format; audio.SelectTrack(i); }
                }
                int width = input.GetInteger(MediaFormat.KeyWidth), height = input.GetInteger(MediaFormat.KeyHeight);
                var output = MediaFormat.CreateVideoFormat("video/avc", width, height);
                output.SetInteger(MediaFormat.KeyColorFormat, (int)MediaCodecCapabilities.Formatsurface);
                // Bit rate is width×height×2 capped at 2,000,000: 640x480 gives 614,400, 1280x720
                // gives 1,843,200, and 1920x1080 (4,147,200) is cut to 2,000,000.
                output.SetInteger(MediaFormat.KeyBitRate, Math.Min(width * height * 2, 2000000));
                output.SetInteger(MediaFormat.KeyFrameRate, 30);
                output.SetInteger(MediaFormat.KeyIFrameInterval, 2);
                encoder = MediaCodec.CreateEncoderByType("video/avc");
                encoder.Configure(output, null, null, MediaCodecConfigFlags.Encode);
                // The input surface has to be created between Configure and Start; the decoder
                // draws onto it, so frame bytes never pass through this code.
                var surface = encoder.CreateInputSurface();
                encoder.Start();
                decoder = MediaCodec.CreateDecoderByType(input.GetString(MediaFormat.KeyMime));
                decoder.Configure(input, surface, null, MediaCodecConfigFlags.None);
                decoder.Start();
                muxer = new MediaMuxer(outputPath, MuxerOutputType.Mpeg4);
                // The source's rotation is carried over as a hint, which MediaMuxer accepts only
                // before Start.
                if (input.ContainsKey("rotation-degrees")) muxer.SetOrientationHint(input.GetInteger("rotation-degrees"));
                var info = new MediaCodec.BufferInfo();
                int videoTrack = -1, audioTrack = -1;
                bool inputDone = false, decoded = false;
                while (true)
                {
                    if (!inputDone)
                    {
                        // Each pass feeds at most one sample, waiting up to 10 ms; a negative size
                        // from ReadSampleData means the track is done, and an empty end-of-stream
                        // buffer is queued.
                        int index = decoder.DequeueInputBuffer(10000);
                        if (index >= 0)
                        {
                            int size = video.ReadSampleData(decoder.GetInputBuffer(index), 0);
                            inputDone = size < 0;
                            decoder.QueueInputBuffer(index, 0, Math.Max(size, 0), inputDone ? 0 : video.SampleTime, inputDone ? MediaCodecBufferFlags.EndOfStream : MediaCodecBufferFlags.None);
                            video.Advance();
                        }
                    }
                    if (!decoded)
                    {
                        int index = decoder.DequeueOutputBuffer(info, 10000);
                        if (index >= 0)
                        {
                            // Passing true renders the decoded frame onto the encoder's surface;
                            // empty buffers, such as the end-of-stream one, are dropped.
                            decoder.ReleaseOutputBuffer(index, info.Size > 0);
                            // With surface input the encoder has no input buffers, so the end of
                            // the stream can only be signalled this way.
                            if ((info.Flags & MediaCodecBufferFlags.EndOfStream) != 0) { encoder.SignalEndOfInputStream(); decoded = true; }
                        }
                    }
                    int outIndex = encoder.DequeueOutputBuffer(info, 10000);
                    // The encoder announces its real output format once, before its first frame.
                    // Tracks are added and the muxer is started here because MediaMuxer accepts
                    // AddTrack only before Start and accepts samples only after it.
                    if (outIndex == (int)MediaCodecInfoState.OutputFormatChanged)
                    {
                        videoTrack = muxer.AddTrack(encoder.OutputFormat);
                        if (audioFormat != null) audioTrack = muxer.AddTrack(audioFormat);
                        muxer.Start();
                    }
                    else if (outIndex >= 0)
                    {
                        // Codec-config buffers hold parameter sets already carried in
                        // OutputFormat, so only media buffers with data are written.
                        if ((info.Flags & MediaCodecBufferFlags.CodecConfig) == 0 && info.Size > 0) muxer.WriteSampleData(videoTrack, encoder.GetOutputBuffer(outIndex), info);
                        encoder.ReleaseOutputBuffer(outIndex, false);
                        if ((info.Flags & MediaCodecBufferFlags.EndOfStream) != 0) break;
                    }
                }
                var buffer = ByteBuffer.AllocateDirect(1 << 20);
                int sampleSize;
                while (audioTrack >= 0 && (sampleSize = audio.ReadSampleData(buffer, 0)) >= 0)
                {
                    info.Set(0, sampleSize, audio.SampleTime, (MediaCodecBufferFlags)(int)audio.SampleFlags);
                    muxer.WriteSampleData(audioTrack, buffer, info);
                    audio.Advance();
                }
                muxer.Stop();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                video.Release();
                audio.Release();
                decoder?.Release();
                encoder?.Release();
                muxer?.Release();
            }
        });
    }
}
