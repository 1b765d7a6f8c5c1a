/*
 * Runs a ticket-paid fortune wheel. Awake lays the LuckyChild segments around the wheel and
 * creates five audio sources. A spin spends one ticket, picks a prize by weighted random, and
 * rotates the wheel in a coroutine to the angle for that prize. GivePrize then applies the reward,
 * re-enables the buttons and shows the matching bonus panel a second later. The awarded prize is
 * taken from idLucky. Currency text refreshes every frame; ticket text refreshes only when
 * SettextTicket runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Spine.Unity;
namespace Obreria
{
    public class LuckyCircle : MonoBehaviour {

        #region FIELDS

        [Header("UI Properties")]
        public Button spinButton;
        public Button backButton;

        public Text textDiamond;
        public Text textCoin;
        public Text textSoulStone;
        public Text textTicket;

        public const string COINS_COUNT = "COINS_COUNT";

        [Space(20)]
        [Header("Fortune Wheel Properties")]
        public Transform wheelToRotate;
        public Transform wheelPartsParent;

        public RectTransform top;
        public RectTransform leftBg;
        public RectTransform rightBg;
        private int _selectReward;
        private int _coins;
        private int cost=300;
        private int count;
        private AudioSource[] audSource;

        private LuckyChild[] wheelParts;
        public MainController _Main;
        /// <summary>
        /// Set by RotateWheel and cleared in GivePrize; StartSpin does nothing while it is true.
        /// </summary>
        private bool spinning;
        private float anglePerReward;
        private float anglePerLight;
        public GameObject[] bonusLuckyWheel;
        public GameObject NotificeBonus;
        public SkeletonGraphic Wendy;
        /// <summary>
        /// The prize index 0–11 chosen by RandomLuckyCircle. It drives the wheel angle,
        /// ReceiveBonus, and which bonus panel ShowNotificeBonus shows.
        /// </summary>
        private int idLucky;


        #endregion

        #region PROPERTIES

        /// <summary>
        /// Get prizes array size.
        /// </summary>
        public int rewardCount
        {
            get
            {
                return FortuneWheelConfig.Instance.prizes.Length;
            }
        }

        public int Coins
        {
            get {
                return _coins;
            }
            set {
                _coins = value;
            }
        }

        public int SelectedReward
        {
            get {
                return _selectReward;
            }
            set {
                _selectReward = Mathf.Clamp(value, 0, FortuneWheelConfig.Instance.prizes.Length);
            }
        }
        #endregion
        #region SingleTon Pattern

        private static LuckyCircle _instance; //***INSTANCE***

        /// <summary>
        /// returns current instance of LuckyCircle
        /// </summary>
        public static LuckyCircle Instance
        {
            get
            {
                // Looks up the scene object and caches it; if none exists, it stays null and the
                // lookup repeats on the next access.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<LuckyCircle>();
                }
                return _instance;
            }
        }
        #endregion
    

        public void onClickSpinNow(){

            // A spin needs at least one ticket; with none, the click does nothing.
            if(GameManager.totalTicket>=1){
                GameManager.totalTicket-=1;
                    
                
                // Both buttons stay off until GivePrize, so neither another spin nor leaving can
                // start mid-spin.
                spinButton.interactable=false;
                backButton.interactable=false;

                StartSpin();
                SettextTicket();
                SetSkeletonWendy("idleWait",true);
            }
        }
        void Start()
        {
            AnimStart();
        }
        /// <summary>
        /// Slides the top bar and side panels in over 0.5 seconds; AnimEnd moves them back out in
        /// 0.25 seconds and destroys the wheel once the right panel arrives.
        /// </summary>
        void AnimStart(){
            
            top.DOAnchorPosY(467f,0.5f).SetEase(Ease.Linear);
            leftBg.DOAnchorPosX(-644f,0.5f).SetEase(Ease.Linear);
            rightBg.DOAnchorPosX(691f,0.5f).SetEase(Ease.Linear);
        }
        void AnimEnd(){
             top.DOAnchorPosY(900f,0.25f).SetEase(Ease.Linear);
             leftBg.DOAnchorPosX(-1444f,0.25f).SetEase(Ease.Linear);
             rightBg.DOAnchorPosX(1344f,0.25f).SetEase(Ease.Linear).OnComplete(()=>{
                 DestroyObject();
             });
            
        }

        void DestroyObject(){
            
            Destroy(this.gameObject);
        }

        void Awake()
        {
            spinning = false;

            // Uses integer division: 12 prizes give 30 degrees each, and a count that does not
            // divide 360 is truncated (7 gives 51).
            anglePerReward = 360 / rewardCount;

            wheelParts = wheelPartsParent.GetComponentsInChildren<LuckyChild>();

            for (int i = 0; i < rewardCount; i++)
            {
                // Segment i sits at -i × anglePerReward, so turning the wheel by +i ×
                // anglePerReward brings that segment back to 0 degrees.
                wheelParts[i].transform.localEulerAngles = new Vector3(0f, 0f, i * (-anglePerReward));
            }

            // ***PREPARE SOUND FEATURE***
            audSource = new AudioSource[5];
            // Five sources let up to five tick sounds overlap; PlayHitClip uses the first idle
            // one.
            for (int i = 0; i < 5; i++)
            {
                AudioSource a = gameObject.AddComponent<AudioSource>();
                a.playOnAwake = false;
                a.loop = false;
                audSource[i] = a;
            }
            SettextTicket();
        }
        void SetSkeletonWendy(string _name,bool _loop){
            // Skips re-setting an animation already playing on track 0, so looping idles do not
            // restart on each call.
            if(Wendy.AnimationState.GetCurrent(0).Animation.Name !=_name){
                Wendy.AnimationState.SetAnimation(0, _name, _loop);
            }
        }
        void RandomLuckyCircle(){
            // The thresholds give these chances: prize 0 19.3875%, 1 5%, 2 15%, 3 0.1%, 4 20%, 5
            // 0.01%, 6 10%, 7 15%, 8 15%, 9 0.5%, 10 0.0015%, 11 0.001%. Together they cover all
            // 1000 units.
            float ran =Random.Range(0f,1000f);
            if(ran<193.875f){
                idLucky=0;
            }else if(ran<243.875f){
                idLucky=1;
            }else if(ran<393.875f){
                idLucky=2;
            }else if(ran<394.875f){
                idLucky=3;
            }else if(ran<594.875f){
                idLucky=4;
            }else if(ran<594.975f){
                idLucky=5;
            }else if(ran<694.975f){
                idLucky=6;
            }else if(ran<844.975f){
                idLucky=7;
            }else if(ran<994.975f){
                idLucky=8;
            }else if(ran<999.975f){
                idLucky=9;
            }else if(ran<999.99f){
                idLucky=10;
            }else{
                idLucky=11;
            }
        }

        public void StartSpin()
        {
            if(!spinning)
            {
                // select a random prize
                RandomLuckyCircle();
                // calculate the amount of degrees for arrow base on prize position on wheel
                float maxAngle = 360 * FortuneWheelConfig.Instance.speedMultiplier + (idLucky * anglePerReward) - Random.Range(4, 14);

                // For example, speedMultiplier 5, idLucky 2 and 30 degrees per prize give 1800 +
                // 60 minus 4 to 13 (an integer range), so the wheel stops at 1847–1856 degrees,
                // 4–13 degrees short of segment 2.
                StartCoroutine(
                    RotateWheel(FortuneWheelConfig.Instance.duration, maxAngle)
                );
            }
        }

        IEnumerator RotateWheel(float time, float maxAngle) 
        {
            spinning = true;

            float timer = 0.0f;
            float startAngle = wheelToRotate.transform.eulerAngles.z;
            // Subtracting the start angle makes the final z equal the computed target wherever the
            // previous spin stopped.
            maxAngle = maxAngle - startAngle;

            while (timer < time) 
            {
                // The configured curve maps the elapsed fraction 0–1 to the share of the total
                // turn, which sets the spin's easing.
                float angle = maxAngle * FortuneWheelConfig.Instance.animationCurve.Evaluate(timer / time);
                wheelToRotate.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
                timer += Time.deltaTime;
                yield return 0;
            }

            // Sets the exact target after the loop, since timer/time on the last frame is still
            // below 1.
            wheelToRotate.transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);

            GivePrize();
        }

        void GivePrize()
        {
            
            spinning = false;
            spinButton.interactable=true;
            backButton.interactable=true;

            // The prize comes from idLucky, so the index set by the segment triggers is just
            // cleared here.
            SelectedReward = 0;
            ReceiveBonus();
            // The bonus panel appears one second after the reward is applied.
            Invoke("ShowNotificeBonus",1f);
        }
        void ShowNotificeBonus(){
            NotificeBonus.SetActive(true);
            for(int i=0;i<bonusLuckyWheel.Length;i++){
                // Only the panel at index idLucky is shown; all the others are hidden.
                if(i==idLucky){
                    bonusLuckyWheel[i].SetActive(true);
                }else{
                    bonusLuckyWheel[i].SetActive(false);
                }
            }
        }
        public void OnclickCloseNoti(){
            
            NotificeBonus.SetActive(false);
            SetSkeletonWendy("idle",true);
        }
        void ReceiveBonus(){
            // Set to 1 for the five rarest prizes (3, 5, 9, 10, 11), which play idleVictory
            // instead of idleLose.
            int _type=0;
            switch (idLucky)
            {
                case 0:
                GameManager.totalCoin+=1000;
                break;
                case 1:
                GameManager.totalGem+=35;
                break;
                case 2:
                    // The range excludes 3, so one of upgrade materials 0–2 gains 2; case 6 does
                    // the same for 3–5.
                    int _ranUp = Random.Range(0,3);
                    GameManager.MaterialUpgrade[_ranUp]+=2;
                break;
                case 3:
                GameManager.MaterialCondition[0]+=1;
                _type=1;
                break;
                case 4:
                GameManager.totalAncientToken+=10;
                break;
                case 5:
                GameManager.MaterialCondition[1]+=1;
                _type=1;
                break;
                case 6:
                    int _Upg = Random.Range(3,6);
                    GameManager.MaterialUpgrade[_Upg]+=2;
                break;
                case 7:
                GameManager.totalStone+=20;
                break;
                case 8:
                GameManager.totalEnergy+=3;
                break;
                case 9:
                GameManager.totalStone+=300;
                _type=1;
                break;
                case 10:
                // Unlocks hero 6 at level 1 if it is not owned; otherwise adds 15 soul to that
                // hero's info.
                if(GameManager.levelHero[6]==0){
                    GameManager.levelHero[6]=1;
                }else{
                    HeroInfo _infoHero= DataController.GetHeroByID(6);
                    _infoHero.soul+=15;
                }
                _type=1;
                break;
                case 11:
                GameManager.totalGem+=1000;
                _type=1;
                break;
            }
            if(_type==0){
                SetSkeletonWendy("idleLose",true);
            }else{
                SetSkeletonWendy("idleVictory",true);
            }
        }
        internal void HitStart(SpriteRenderer sp)
        {
            PlayHitClip();
        }

        public void PlayHitClip()
        {
            // If all five sources are playing, the tick is dropped.
            for (int i = 0; i < audSource.Length; i++)
            {
                if (!audSource[i].isPlaying)
                {
                    audSource[i].clip = FortuneWheelConfig.Instance.tingSound;
                    audSource[i].Play();
                    break;
                }
            }
        }
        void Update(){
            // Refreshed every frame so rewards applied elsewhere show at once; tickets update only
            // through SettextTicket.
            textDiamond.text=GameManager.totalGem.ToString();
            textSoulStone.text=GameManager.totalStone.ToString();
            textCoin.text=GameManager.totalCoin.ToString();
        }
        void SettextTicket(){
            textTicket.text="x"+GameManager.totalTicket.ToString();
        }
        public void OnclickBtnBack(){
            // Only hides the wheel, unlike OnclickClose, which animates it out and destroys it.
            this.gameObject.SetActive(false);
        }
        public void OnclickClose(){
            if(_Main!=null){
                _Main.OnMoveMap();
            }
            AnimEnd();
        }

    }
    }
