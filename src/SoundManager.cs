using UnityEngine;

/// <summary>
/// Music and effects use separate sources. All effects share one source, so a new effect cuts off
/// the one playing.
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager LinkOnObj { get; private set; }

    // Сохранение ссылки на объект
    void Awake()
    {
        LinkOnObj = this;
    }

    [Header("Audio clip")]
    // Звук бэк. музыки игры
    public AudioClip audioBackGame;
    // Звук бэк. музыки меню
    public AudioClip audioBackMenu;
    // Звук еды
    public AudioClip audioEat;
    // Звук нажатия кнопки
    public AudioClip audioButtonClick;

    // Звук атаки монстра
    public AudioClip[] audioMonsterAttack;
    // Звук крика монстра
    public AudioClip[] audioRandMonster;

    [Header("Audio source")]
    // Источник звука (бэк)
    public AudioSource sourceBackground;
    // Источник звука
    public AudioSource sourceSound;

    // Включение звука музыки меню
    public void playMenuMusic()
    {
        sourceBackground.clip = audioBackMenu;
        sourceBackground.Play();
    }

    // Включение звука музыки игры
    public void playGameMusic()
    {
        sourceBackground.clip = audioBackGame;
        sourceBackground.Play();
    }

    // Проигрывание звука еды
    public void playEatSound()
    {
        sourceSound.clip = audioEat;
        sourceSound.Play();
    }

    // Проигрывание звука клика по кнопке
    public void playButtonClick()
    {
        sourceSound.clip = audioButtonClick;
        sourceSound.Play();
    }

    // Проигрывание звука атаки
    public void playMonsterAttack()
    {
        // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
        // picked. The array needs at least one clip.
        sourceSound.clip = audioMonsterAttack[Random.Range(0, audioMonsterAttack.Length)];
        sourceSound.Play();
    }

    // Отключение звуков
    public void offSound()
    {
        // Muting keeps playback running silently, so music continues from where it is when
        // unmuted.
        sourceSound.mute = true;
        sourceBackground.mute = true;
    }

    // Включение звуков
    public void onSound()
    {
        sourceSound.mute = false;
        sourceBackground.mute = false;
    }
}
