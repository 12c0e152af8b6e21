// Stand-in for the Unity engine: what the art does, in its plainest form (renderers, sprites,
// sounds that print what plays, an Animator whose clips show a child and send a message at their
// end), and WWW doing a real HTTP GET.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer { }

    public class ParticleSystem : Component { }

    public enum TextureFormat { RGBA32 }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture.name };
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("sound " + clip);
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound " + oneShot);
        public void Pause() => Console.WriteLine("sound paused " + clip);
        public void UnPause() => Console.WriteLine("sound resumed " + clip);
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public int nameHash => name.GetHashCode();
    }

    /// <summary>What an animation does here: while it plays (length seconds) the child named show is
    /// shown; at its end message is sent to the object. A clip with no trigger plays on activation.</summary>
    public class AnimationClip
    {
        public string trigger, show, message;
        public float length;
    }

    public class Animator : Behaviour
    {
        public AnimatorControllerParameter[] parameters = { };
        public AnimationClip[] clips = { };
        private AnimationClip playing;
        private float left;

        public void SetFloat(int id, float value) { }
        public void SetBool(int id, bool value) { }
        public void SetTrigger(int id) => SetTrigger(parameters.First(p => p.nameHash == id).name);
        public void SetTrigger(string name) => Play(clips.FirstOrDefault(c => c.trigger == name));

        private void OnEnable() => Play(clips.FirstOrDefault(c => c.trigger == null));

        private void Update()
        {
            if (playing == null || (left -= Time.deltaTime) > 0) return;
            var ended = playing;
            Play(null);
            if (ended.message != null) Engine.SendMessage(gameObject, ended.message);
        }

        private void Play(AnimationClip clip)
        {
            if (playing?.show != null) Child(playing.show).SetActive(false);
            (playing, left) = (clip, clip?.length ?? 0);
            if (clip?.show != null) Child(clip.show).SetActive(true);
        }

        private GameObject Child(string name) => transform.children.First(t => t.name == name).gameObject;
    }

    public class WWW
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly Task<byte[]> download;

        public WWW(string url) { download = http.GetByteArrayAsync(url); }

        // The frame waits for the reply (ten seconds at most), so a download ends at the same frame each run.
        public bool isDone => ((IAsyncResult)download).AsyncWaitHandle.WaitOne(10000);
        private byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        // The size stands in a PNG's header, big-endian, at bytes 16 and 20.
        public Texture2D texture => new Texture2D(Int(16), Int(20), TextureFormat.RGBA32, false);
        private int Int(int at) => bytes.Length < at + 4 ? 0 : bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];

        public void LoadImageIntoTexture(Texture2D tex) => (tex.width, tex.height) = (Int(16), Int(20));
        public void Dispose() { }
    }
}
