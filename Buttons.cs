/*
 * Drives one touch-activated menu button whose behaviour is chosen by the BOTAO_TYPE set on it.
 * Update tracks a single finger from press to release. A press counts when a finger's ray hits
 * this object's collider, and the action fires on release only if the finger's last position still
 * hits it. When a star object is assigned, the action waits for StarAnim's spin to finish and is
 * then invoked by name through iTween's oncomplete. The ranking and submit buttons also depend on
 * a connectivity check and on the shared text input singleton, while the reset, options and submit
 * panels are animated with iTween scale and move tweens.
 */
using UnityEngine;
using System.Collections;

public class Buttons : ButtonsDefault{
    public enum BOTAO_TYPE{
        START,
        STARTGAME,
        OPTIONS,
        QUIT,
        RESET,
        NO,
        YES,
        MAIN_MENU,
        NEXTOUTFIT,
        BACKOUTFIT,
        RETRY,
        SUBMITHIGHSCORE,
        RANCKING,
        CLOSESUBMIT,
        OPENSUBMIT,
    }

    /// <summary>
    /// Selects which branch of Update's release handling runs; the same value also picks the press
    /// and release sounds and the hold animation.
    /// </summary>
    public BOTAO_TYPE type;

    /// <summary>
    /// Id of the finger currently holding this button, or -666 while none is tracked; Start sets
    /// this sentinel and Update puts it back on release.
    /// </summary>
    private int dedoID;
    /// <summary>
    /// Last known screen position of the tracked finger, refreshed each frame while it is held and
    /// used for the release raycast, because by then the finger no longer exists.
    /// </summary>
    private Vector2 currentFingerPosition = Vector2.zero;
    private GameObject options;
    public GameObject reset;
    public GameObject star;
    public float timeStar;
    /// <summary>
    /// True once the star has been enlarged for the current hold, so the grow tween starts only
    /// once per hold; StarAnim clears it.
    /// </summary>
    private bool segurandoStar;
    /// <summary>
    /// Star scale captured in Start; a hold enlarges it by 0.3 on x and y, and StarAnim shrinks it
    /// back to this value.
    /// </summary>
    private Vector3 oldSizeStar;
    /// <summary>
    /// Set by the connectivity callbacks; the RANCKING button acts only while it is true.
    /// </summary>
    private bool onConnect;
    /// <summary>
    /// When assigned, Start runs a connectivity check and the callbacks swap visibility between
    /// this object and the star.
    /// </summary>
    public GameObject blueStar;

    public GameObject ifSubmitButton;

    void Start(){
        dedoID = -666;
        options = GameObject.Find("Options");

        if(blueStar != null){
            // The check runs only for buttons with a blue star, so onConnect stays false on every
            // other button.
            RankingManager.Instance().CheckInternetConnection(OnConnect, OnError);
        }

        if(star != null){
            oldSizeStar = star.transform.localScale;
        }
    }

    /// <summary>
    /// Called by name as the oncomplete target of the closing tweens, so it must keep this exact
    /// name on this component.
    /// </summary>
    void ResetFalse(){
        reset.SetActive(false);
    }

    /// <summary>
    /// Resets saved progress and clears the cheat flag, then shrinks the reset panel to zero in 0.5
    /// s and deactivates it in ResetFalse. CloseResetNo runs the same tween without touching the
    /// save.
    /// </summary>
    void CloseResetYes(){
        Save.Instance().ResetDefined();
        Cheat.Instance().usingCheat = false;
        Hashtable hash = new Hashtable();
        hash.Add("x", 0f);
        hash.Add("y", 0f);
        hash.Add("z", 0f);
        hash.Add("time", 0.5f);
        hash.Add("oncomplete", "ResetFalse");
        // oncompletetarget points the callback at this button, because the tween itself runs on
        // the reset panel.
        hash.Add("oncompletetarget", gameObject);
        hash.Add("easetype", iTween.EaseType.easeInOutBack);
        iTween.ScaleTo(reset, hash);
    }

    void CloseResetNo(){
        Hashtable hash = new Hashtable();
        hash.Add("x", 0f);
        hash.Add("y", 0f);
        hash.Add("z", 0f);
        hash.Add("time", 0.5f);
        hash.Add("oncomplete", "ResetFalse");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("easetype", iTween.EaseType.easeInOutBack);
        iTween.ScaleTo(reset, hash);
    }

    void ToStart(){
        LevelManager.LoadLevel(LevelManager.MAIN_MENU);
    }

    /// <summary>
    /// Reactivates the panel and grows it from zero to 0.8 x 0.8 with an elastic ease over 0.5 s.
    /// </summary>
    void ToReset(){
        reset.SetActive(true);
        reset.transform.localScale = new Vector3(0, 0, 0);
        Hashtable hash = new Hashtable();
        hash.Add("x", 0.8f);
        hash.Add("y", 0.8f);
        hash.Add("z", 1f);
        hash.Add("time", 0.5f);
        hash.Add("easetype", iTween.EaseType.easeOutElastic);
        iTween.ScaleTo(reset, hash);
    }

    /// <summary>
    /// Routes by the saved material. If it is unlocked, the main menu goes to outfits once the
    /// summed distance reaches m_limiteDesbloqueioOutfitInit (for example, a sum of 500 against a
    /// limit of 300) and to the game otherwise, while any other scene goes straight to the game. A
    /// locked material requests outfits; with the cheat flag set, the material is also reset to 0
    /// and a game load follows.
    /// </summary>
    void ToNextScreen(){
        int idMaterial = Save.Instance().GetIDMaterial();
        bool abilitado = Valoresoutfit.Instance().VerificaAbilitado(idMaterial);
        if(abilitado){
            if(LevelManager.loadedLevel == LevelManager.MAIN_MENU){
                if(Save.Instance().LoadDistanciaSomaSave() >= Valoresoutfit.Instance().m_limiteDesbloqueioOutfitInit){
                    LevelManager.LoadLevel(LevelManager.OUTFITS, true);
                }
                else{
                    LevelManager.LoadLevel(LevelManager.IN_GAME, true);
                }
            }
            else{
                LevelManager.LoadLevel(LevelManager.IN_GAME, true);
            }
        }
        else{
            LevelManager.LoadLevel(LevelManager.OUTFITS, true);
            if(Cheat.Instance().usingCheat){
                Save.Instance().SaveIDMaterial(0);
                LevelManager.LoadLevel(LevelManager.IN_GAME, true);
            }
        }
    }

    void ToGame(){
        LevelManager.LoadLevel(LevelManager.IN_GAME, true);
    }

    /// <summary>
    /// Slides the Options object found in Start to x = 0 over 1 s; ToQuitMenu moves it back to x =
    /// -11.
    /// </summary>
    void ToOptions(){
        Debug.Log("Entrou Options");
        Hashtable hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("time", 1f);
        iTween.MoveTo(options, hash);
    }

    void ToQuitMenu(){
        Hashtable hash = new Hashtable();
        hash.Add("x", -11);
        hash.Add("time", 1f);
        iTween.MoveTo(options, hash);
    }

    void ToRancking(){
        LevelManager.LoadLevel(LevelManager.RANKING);
    }

    /// <summary>
    /// Rejects a submission by shaking the popup's rotation by 5 on each axis for 0.5 s while
    /// playing the single-star sound. Here the popup is looked up by name, but ToSubmit looks it up
    /// by tag.
    /// </summary>
    void ToBadSubmit(){
        GameObject popUp = GameObject.Find("PopUpSubmit");

        SoundManager.Instance().PlaySFX("Botao Estrela Single", 0.2f);
        
        Hashtable hash = new Hashtable();
        hash.Add("amount", new Vector3(5, 5, 5));
        hash.Add("time", 0.5f);
        iTween.ShakeRotation(popUp, hash);
    }

    void ToSubmit(){
        GameObject popUp = GameObject.FindGameObjectWithTag("PopUpSubmit");
        // Sends the typed name, the popup's high-score text parsed as an int and the saved
        // material id as text. int.Parse throws if the score text is not an integer, which stops
        // the rest of this method.
        RankingManager.Instance().SendPoints(popUp.GetComponent<PopUpSubmit>().inputName.Text, int.Parse(popUp.GetComponent<PopUpSubmit>().highScore.Text), Save.Instance().LoadIdMaterial().ToString(), OnGetMyRankingData, OnError);
        // The saved ranking name is read from the ImputObject singleton's field, not from the
        // popup's inputName.
        Save.Instance().SaveNameRancking(ImputObject.Instance().playerName.Text);

        Hashtable hash = new Hashtable();
        hash.Add("x", 0f);
        hash.Add("y", 0f);
        hash.Add("time", 0.5f);
        hash.Add("easetype", iTween.EaseType.easeInOutBack);
        // The ranking scene reloads only after the popup has shrunk to zero.
        hash.Add("oncomplete", "ReloadRankingScene");
        hash.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(popUp, hash);

        SoundManager.Instance().PlaySFX("Botao Estrela 03", 0.2f);
        ImputObject.Instance().RemoveEntradaTexto();
    }

    void ReloadRankingScene(){
        LevelManager.LoadLevel(LevelManager.RANKING);
    }

    /// <summary>
    /// On connection failure the blue star replaces the star, but only on buttons that have a blue
    /// star assigned.
    /// </summary>
    void OnError(){
        Debug.LogError("No connection found...");
        onConnect = false;
        if(blueStar != null){
            star.SetActive(false);
            blueStar.SetActive(true);
        }
    }

    void OnConnect(){
        onConnect = true;
        // On the outfits scene the star and blue star are left unchanged, even when connected.
        if(LevelManager.loadedLevel != LevelManager.OUTFITS && blueStar != null){
            star.SetActive(true);
            blueStar.SetActive(false);
        }
    }

    /// <summary>
    /// The submit button plays its own sounds in ToBadSubmit and ToSubmit, so press and release
    /// sounds are muted for it.
    /// </summary>
    bool canPlaySound{
        get{
            if(type == BOTAO_TYPE.SUBMITHIGHSCORE){
                return false;
            } 
            return true;
        }
    }

    void OpenSubmit(){
        Debug.Log("Open Submit Screen");

        ifSubmitButton.SetActive(true);
        // Starts flat, with x and y at zero, and pops to full scale with an elastic ease.
        ifSubmitButton.transform.localScale = new Vector3(0, 0, 1);
        Hashtable hash = new Hashtable();
        hash.Add("x", 1f);
        hash.Add("y", 1f);
        hash.Add("time", 0.5f);
        hash.Add("easetype", iTween.EaseType.easeOutElastic);
        iTween.ScaleTo(ifSubmitButton, hash);
    }

    void OnGetMyRankingData ( System.Collections.Generic.List<RankingData> list ){
        for(int i = 0; i < list.Count; i++){
            Debug.Log(list[i].position+" = "+list[i].nick+" : "+list[i].points+" : "+ list[i].tag);
        }
    }
    

    /// <summary>
    /// Ends a hold: clears segurandoStar, spins the star a further 360 degrees over timeStar and
    /// scales it back to its Start size in 0.3 s. iTween invokes a non-empty method name on this
    /// object when the spin completes, so the button's action happens after the spin; an empty
    /// string spins the star with no action.
    /// </summary>
    void StarAnim(string method){
        segurandoStar = false;

        Hashtable star_anim = new Hashtable();
        star_anim.Add("z", 360);
        star_anim.Add("time", timeStar);
        if(method != string.Empty){
            star_anim.Add("oncomplete", method);
            star_anim.Add("oncompletetarget", gameObject);
        }
        iTween.RotateAdd(star, star_anim);

        Hashtable star_anim2 = new Hashtable();
        star_anim2.Add("x", oldSizeStar.x);
        star_anim2.Add("y", oldSizeStar.y);
        star_anim2.Add("time", 0.3f);
        iTween.ScaleTo(star, star_anim2);
    }

    void Update(){
        // A finger is being tracked; whether it still exists tells a hold from a release.
        if(dedoID != -666){
            Dedo dedo = SimpleTouchManager.GetDedoByID(dedoID);
            // The finger has lifted, so this frame is the release.
            if(dedo == null){
                dedoID = -666;

                // Outfit arrows use the next sound. Other buttons use the single-star sound while
                // the blue star is showing and the star sound otherwise.
                if(type != BOTAO_TYPE.NEXTOUTFIT && type != BOTAO_TYPE.BACKOUTFIT){
                    if(blueStar != null){
                        if(!blueStar.activeSelf){
                            if(canPlaySound){
                                SoundManager.Instance().PlaySFX("Botao Estrela 03", 0.2f);
                            }
                        }
                        else{
                            if(canPlaySound){
                                SoundManager.Instance().PlaySFX("Botao Estrela Single", 0.2f);
                            }
                        }
                    }
                    else{
                        if(canPlaySound){
                            SoundManager.Instance().PlaySFX("Botao Estrela 03", 0.2f);
                        }
                    }
                }
                else{
                    if(canPlaySound){
                        SoundManager.Instance().PlaySFX("Next 01", 0.2f);
                    }
                }
                
                // Raycasts up to 1000 units from the last held position. Only a hit on this
                // object's own collider counts, so sliding off the button before lifting cancels
                // it.
                bool clicado = false;
                Ray ray = Camera.mainCamera.ScreenPointToRay(currentFingerPosition);
                RaycastHit hit;
                if(Physics.Raycast(ray, out hit, 1000f)){
                    if(hit.collider.gameObject == gameObject){
                        clicado = true;
                    }
                }
                
                if(clicado){
					// Each type is tested in turn, and only one matches because type holds a
					// single value. With a star, its spin runs first and calls the action when
					// done; without one, the action runs at once.
					if(type == BOTAO_TYPE.MAIN_MENU){
                        if(star != null) StarAnim("ToStart");
                        else ToStart();
                    }
                    if(type == BOTAO_TYPE.START){
                        if(star != null) StarAnim("ToNextScreen");
                        else ToNextScreen();
                    }
                    if(type == BOTAO_TYPE.RETRY){
                        if(star != null) StarAnim("ToGame");
                        else ToGame();
                    }
                    if(type == BOTAO_TYPE.STARTGAME){
                        if(star != null) StarAnim("ToNextScreen");
                        else ToNextScreen();
                    }
                    if(type == BOTAO_TYPE.OPTIONS){
                        if(star != null) StarAnim("ToOptions");
                        else ToOptions();
                    }
                    if(type == BOTAO_TYPE.QUIT){
                        if(star != null) StarAnim("ToQuitMenu");
                        else ToQuitMenu();
                    }
                    if(type == BOTAO_TYPE.RESET){
                        if(star != null) StarAnim("ToReset");
                        else ToReset();
                    }
                    // YES and NO shrink from their 0.55 hold size to 0.5 before the close callback
                    // runs.
                    if(type == BOTAO_TYPE.NO){
                        Hashtable hash = new Hashtable();
                        hash.Add("x", .5f);
                        hash.Add("y", .5f);
                        hash.Add("time", 0.3f);
                        hash.Add("oncomplete", "CloseResetNo");
                        hash.Add("oncompletetarget", gameObject);
                        iTween.ScaleTo(gameObject, hash);
                    }
                    if(type == BOTAO_TYPE.YES){
                        Hashtable hash = new Hashtable();
                        hash.Add("x", .5f);
                        hash.Add("y", .5f);
                        hash.Add("time", 0.3f);
                        hash.Add("oncomplete", "CloseResetYes");
                        hash.Add("oncompletetarget", gameObject);
                        iTween.ScaleTo(gameObject, hash);
                    }
                    // Outfit arrows return to their 0.45 rest size, step the material by +1 or -1,
                    // and refresh the outfit colour and name text.
                    if(type == BOTAO_TYPE.NEXTOUTFIT){
                        Hashtable hash = new Hashtable();
                        hash.Add("x", .45f);
                        hash.Add("y", .45f);
                        hash.Add("time", 0.3f);
                        iTween.ScaleTo(gameObject, hash);
                        MaterialsForChange.Instance().TrocaMaterial(1);
                        DoneOutfit.Instance().ButtonOutfitColor();

                        GameObject textName = GameObject.Find("OutfitName");
                        textName.GetComponent<SpriteText>().Text = Valoresoutfit.Instance().GetAtualName();
                    }
                    if(type == BOTAO_TYPE.BACKOUTFIT){
                        Hashtable hash = new Hashtable();
                        hash.Add("x", .45f);
                        hash.Add("y", .45f);
                        hash.Add("time", 0.3f);
                        iTween.ScaleTo(gameObject, hash);
                        MaterialsForChange.Instance().TrocaMaterial(-1);
                        DoneOutfit.Instance().ButtonOutfitColor();

                        GameObject textName = GameObject.Find("OutfitName");
                        textName.GetComponent<SpriteText>().Text = Valoresoutfit.Instance().GetAtualName();
                    }
                    // A name is submitted only if the input is non-empty and passes the bad-word
                    // filter; otherwise the popup shakes and the star spins with no action.
                    if(type == BOTAO_TYPE.SUBMITHIGHSCORE){
                        if(!ImputObject.Instance().IsEmpty()){
                            if(BadWordsFilter.IsBadText(ImputObject.Instance().playerName.Text)){
                                ToBadSubmit();
                                if(star != null) StarAnim(string.Empty);
                            }
                            else{
                                if(star != null) StarAnim("ToSubmit");
                                else ToSubmit();
                            }
                        }
                        else{
                            ToBadSubmit();
                            if(star != null) StarAnim(string.Empty);
                        }
                    }
                    // Closes the popup by scaling it to zero without sending anything, then clears
                    // the text entry.
                    if(type == BOTAO_TYPE.CLOSESUBMIT){
                        GameObject popUpSubmit = GameObject.FindGameObjectWithTag("PopUpSubmit");

                        Hashtable hash = new Hashtable();
                        hash.Add("x", 0f);
                        hash.Add("y", 0f);
                        hash.Add("time", 0.5f);
                        hash.Add("easetype", iTween.EaseType.easeInOutBack);
                        iTween.ScaleTo(popUpSubmit, hash);
                        ImputObject.Instance().RemoveEntradaTexto();
                    }
                    // Acts only after a successful connection check, and switches to the star
                    // before spinning it.
                    if(type == BOTAO_TYPE.RANCKING && onConnect){
                        star.SetActive(true);
                        blueStar.SetActive(false);

                        if(star != null) StarAnim("ToRancking");
                        else ToRancking();
                    }
                    if(type == BOTAO_TYPE.OPENSUBMIT){
                        if(star != null) StarAnim("OpenSubmit");
                        else OpenSubmit();
                    }
                }
                else{
                    // Released off the button, so the star only spins back with no action.
                    if(star != null) StarAnim(string.Empty);
                }
            }
            else{
                // Still holding: the star grows by 0.3 once per hold; for the submit button this
                // happens only when a name has been typed.
                if(star != null && !segurandoStar){
                    if(type != BOTAO_TYPE.SUBMITHIGHSCORE){
                        Hashtable star_anim = new Hashtable();
                        star_anim.Add("x", oldSizeStar.x + 0.3f);
                        star_anim.Add("y", oldSizeStar.y + 0.3f);
                        star_anim.Add("time", 0.3f);
                        iTween.ScaleTo(star, star_anim);
                        segurandoStar = true;
                    }
                    else if(!ImputObject.Instance().IsEmpty()){
                        Hashtable star_anim = new Hashtable();
                        star_anim.Add("x", oldSizeStar.x + 0.3f);
                        star_anim.Add("y", oldSizeStar.y + 0.3f);
                        star_anim.Add("time", 0.3f);
                        iTween.ScaleTo(star, star_anim);
                        segurandoStar = true;
                    }
                }
                // While held, YES and NO grow to 0.55 and outfit arrows to 0.5; these tweens are
                // started again on every frame the finger stays down.
                if(type == BOTAO_TYPE.YES){
                    Hashtable hash = new Hashtable();
                    hash.Add("x", .55f);
                    hash.Add("y", .55f);
                    hash.Add("time", 0.3f);
                    iTween.ScaleTo(gameObject, hash);
                }
                if(type == BOTAO_TYPE.NO){
                    Hashtable hash = new Hashtable();
                    hash.Add("x", .55f);
                    hash.Add("y", .55f);
                    hash.Add("time", 0.3f);
                    iTween.ScaleTo(gameObject, hash);
                }
                if(type == BOTAO_TYPE.NEXTOUTFIT){
                    Hashtable hash = new Hashtable();
                    hash.Add("x", .5f);
                    hash.Add("y", .5f);
                    hash.Add("time", 0.3f);
                    iTween.ScaleTo(gameObject, hash);
                }
                if(type == BOTAO_TYPE.BACKOUTFIT){
                    Hashtable hash = new Hashtable();
                    hash.Add("x", .5f);
                    hash.Add("y", .5f);
                    hash.Add("time", 0.3f);
                    iTween.ScaleTo(gameObject, hash);
                }
                // Keeps the position current so the release raycast uses where the finger was last
                // seen.
                currentFingerPosition = dedo.position;
            }
        }
        else{
            // No finger is tracked yet, so each touching finger is tested for a ray that hits this
            // button.
            if(SimpleTouchManager.touching){
                for(int i = 0; i < SimpleTouchManager.dedos.Count; i++){
                    Ray ray = Camera.mainCamera.ScreenPointToRay(SimpleTouchManager.dedos[i].position);
                    RaycastHit hit;
                    if(Physics.Raycast(ray, out hit, 1000f)){
                        if(hit.collider.gameObject == gameObject){
                            currentFingerPosition = SimpleTouchManager.dedos[i].position;
                            
                            // The press sound is chosen the same way as the release sound.
                            if(type != BOTAO_TYPE.NEXTOUTFIT && type != BOTAO_TYPE.BACKOUTFIT){
                                if(blueStar != null){
                                    if(!blueStar.activeSelf){
                                        if(canPlaySound){
                                            SoundManager.Instance().PlaySFX("Botao Estrela 03", 0.2f);
                                        }
                                    }
                                    else{
                                        if(canPlaySound){
                                            SoundManager.Instance().PlaySFX("Botao Estrela Single", 0.2f);
                                        }
                                    }
                                }
                                else{
                                    if(canPlaySound){
                                        SoundManager.Instance().PlaySFX("Botao Estrela 03", 0.2f);
                                    }
                                }
                            }
                            else{
                                if(canPlaySound){
                                    SoundManager.Instance().PlaySFX("Next 01", 0.2f);
                                }
                            }
                            // Only the first finger found on this button is tracked; the break
                            // stops later fingers from claiming it.
                            dedoID = SimpleTouchManager.dedos[i].id;
                            break;
                        }
                    }
                }
            }
        }
    }
}
