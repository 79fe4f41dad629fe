/*
 * The select screen's controller works with the SelectGame on the same object. Start fills the
 * coin and stamina headers and opens the stage menu. Update redraws stamina every frame and hands
 * Escape presses to SelectGame. ToGameScene spends stamina, stores the league on DB.instance and
 * then requests the "Game" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage-select screen's main component, on the same object as SelectGame: the header, the
/// sound effects, stamina, the "not enough coins" popup and the move to the game scene.
/// </summary>
public class Select : MonoBehaviour
{
    [SerializeField] Text txCoin;
    [SerializeField] Text txStamina;
    [SerializeField] AudioSource audioSource;
    /// <summary>
    /// PlaySE indexes this array directly, so every sound number used must be below its length.
    /// </summary>
    [SerializeField] AudioClip[] se;
    [SerializeField] GameObject popNotCoin;
    [SerializeField] Text txNotCoin;
    [SerializeField] Button btnNotCoinOk;

    SelectGame selectGame;

    void Awake()
    {
        selectGame = GetComponent<SelectGame>();
        // This listener is the only thing here that hides the popup again.
        btnNotCoinOk.onClick.AddListener(() => { popNotCoin.SetActive(false); });
    }

    void Start()
    {
        SyncCoinHeader();
        txStamina.text = DB.instance.CurrentStamina.ToString();
        selectGame.StageMenuIn();
    }

    void Update()
    {
        // Rewriting the text every frame means any change DB makes to stamina shows within one
        // frame, even without a call here.
        txStamina.text = DB.instance.CurrentStamina.ToString();
        selectGame.updateDialogStamina();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            selectGame.IsBackWork();
        }
    }

    public void PlaySE(int n)
    {
        audioSource.PlayOneShot(se[n]);
    }

    public void SyncCoinHeader()
    {
        txCoin.text = DB.instance.CurrentCoin.ToString();
    }

    public void addStamina(int n, bool bought)
    {
        DB.instance.AddStamina(n, bought);
        txStamina.text = DB.instance.CurrentStamina.ToString();
    }

    public void showNotCoin(int price)
    {
        txNotCoin.text = price.ToString();
        popNotCoin.SetActive(true);
    }

    /// <summary>
    /// The stamina is spent and the league stored before the load is requested; no check on stamina
    /// happens here.
    /// </summary>
    public void ToGameScene(int league)
    {
        DB.instance.UseStamina();
        DB.instance.SelectedLeagueId = league;
        SceneManager.LoadScene("Game");
    }
}
