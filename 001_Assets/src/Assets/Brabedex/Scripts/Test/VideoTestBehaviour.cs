/*
 * Test component that plays a video from a hard-coded local file path and shows the player's
 * target texture in a RawImage. The player and the image are looked up by the names Player and
 * Image.
 */
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Assets.Brabedex.Scripts.Test
{
    public class VideoTestBehaviour : BehaviourBase
    {
        const string VideoPath =
          "C:\\Users\\demo\\Google Drive\\Photo&Video\\2016.03.21 Bukovel\\for instagramm.mp4";

        VideoPlayer _player;
        RawImage _image;

        protected override void Awake()
        {
            base.Awake();

            _player = this.GetComponent<VideoPlayer>("Player");
            _player.url = VideoPath;
            _player.Play();
            _image = this.GetComponent<RawImage>("Image");
            _image.texture = _player.targetTexture;
        }
    }
}
