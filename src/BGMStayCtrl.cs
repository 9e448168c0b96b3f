/*
 * Makes sure the MasterAudio playlist named by MusicName is playing 0.1 seconds after start,
 * starting it when the controller is idle or on another playlist.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BGMStayCtrl : MonoBehaviour {
    public string MusicName = "Cover";

    void Start () {
        Invoke("PlayBGM",0.1f);
    }

    void PlayBGM() {
        if (MasterAudio.OnlyPlaylistController.PlaylistState!= PlaylistController.PlaylistStates.Playing)
        {
            MasterAudio.StartPlaylist(MusicName);
        }

        if (MasterAudio.OnlyPlaylistController.PlaylistName != MusicName)
        {
            MasterAudio.StartPlaylist(MusicName);
        }
	}
}
