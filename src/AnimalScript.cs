using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Animal that flees to safe points when hit, alerts partners, bleeds, dies and fires level events
/// on death.
/// </summary>
public class AnimalScript : MonoBehaviour
{
    //healthmanager is an extra script which gets attached to the character and can be
    //used to store enemy health

    [HideInInspector]
    public GameManager gameManager;

    public bool isFood;
    public bool isTargeted;
    public bool canBeTargeted = true;
    public Transform[] safePoints;      //points where animal would  run to
    /// <summary>
    /// -1 means no safe point chosen yet, so any index may be picked first.
    /// </summary>
    public int currentSafePoint = -1;
    public bool isDead;
    public bool isRunToSafe;
    public bool canBeHit = true;
    /// <summary>
    /// Empty means no starting action; otherwise this is a state name played on the Animator in
    /// Start.
    /// </summary>
    public string startAnim = string.Empty;     //starting action such as eating, dancing
    public float agentSpeed;                    //animal's speed

    //animals parameters of changing their state (idle to running) such as it is grazing,playing or something else depending upon the animal whic we are working on
    public Animator animator;       
    NavMeshAgent nma;                           //moves the animal, its speed is set when running to safety
    HealthManager hm;                           //attached to animal to store its health
    AICharacterControl aicc;                                        //ai character controlling the animal
    SpriteRenderer[] childSprites;              //child sprites, used to hide the radar sprite on death

    //whenever a bullet hits a character on runtime, this blood particle is instantiated at that location to show that character is hurt/dead
    public GameObject bloodParticle;            //blood particle to show if someone hits the character


    #region//Instantiate= show object on some condition, Enable= Set an object as active after finishing some task, Disable= Disabling an object after some condition, Update Arrow= update mission arrow or problem here
    //@1- some function on which we should spawn some object after killing enemy or depending on number of enemies
    public GameObject[] instantiateObject;
    /// <summary>
    /// Parallel to instantiateObject: entry i gives the condition for object i, so both must have
    /// the same length.
    /// </summary>
    public EnableAfter[] instantiateAfter;
    //enum to specify whose number of enemies we need to spwn something
    public enum EnableAfter
    {
        /// <summary>
        /// The numeric values are shared by DisableAfter, keeping both enums aligned.
        /// </summary>
        AllEnemiesKilled = -1,
        ThisEnemyKilled = 0,
        NumberOfEnemies = 1
    }
    //number of enemies after which each object is spawned
    public int[] numberOfEnemies1;

    //@2- Some function on which we should enable some object (activte object) when we kill some or all enemies
    public GameObject[] enableObject;
    //enable latrer on depending on these condition
    public EnableAfter[] enableAfter;
    /// <summary>
    /// Read only for NumberOfEnemies entries; index i matches enableObject[i].
    /// </summary>
    public int[] numberOfEnemies2;
    //@3-Disable - inactive the object after some condition
    public GameObject[] disableobject;
    //condition -  disable after    condition - numbner of enemies left
    public DisableAfter[] disableAfter;
    public enum DisableAfter
    {
        AllEnemiesKilledDisableAfter = -1,
        ThisEnemyKilledDisableAfter = 0,
        NumberOfEnemiesDisableAfter = 1
    }
    /// <summary>
    /// Read only for NumberOfEnemiesDisableAfter entries; index i matches disableobject[i].
    /// </summary>
    public int[] numberOfEnemies4;
    //@4- Update the arrow/problem/text after killing enemy
    public bool updateArrow;
    public EnableAfter updateAfter;
    public int numberOfEnemies3;
    #endregion
    //Sound when animal cries or attack
    public AudioClip[] getHitAudio;

    //characters around this animal that get alerted when it is hit
    public GameObject[] partners;
    //check if partner alreayd getting alerted the animal going to hit, not to start another 
    public bool partnersAlerted;

    //level should fail if animal gets hit or not?
    public bool levelFailIfKilled;

    void Start ()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        if (GetComponent<Animator>())
        {
            animator = GetComponent<Animator>();
        }

        if (GetComponent<NavMeshAgent>())
        {
            nma = GetComponent<NavMeshAgent>();
        }

        if(GetComponent<AICharacterControl>())
        {
            aicc = GetComponent<AICharacterControl>();
        }

        if (GetComponent<HealthManager>())
        {
            hm = GetComponent<HealthManager>();
        }

        // A set startAnim requires an Animator on this object, because animator is only assigned
        // when one exists.
        if(startAnim != string.Empty)
        {
            animator.SetBool("StartAnim", true);
            animator.Play(startAnim);
        }
    }

    void FixedUpdate()
    {
        //distance between the current character and its current target
        if (isRunToSafe && Vector3.Distance(transform.position, GetComponent<AICharacterControl>().target.transform.position) < 1f)
        {
            //if distance is less than 1, no need to call the function anymore
            isRunToSafe = false;

            //if the game object is an enemy, start its logic
            if (GetComponent<AICharacterControl>().target.GetComponent<EnemyAI>()!=null)
            {
                // When the safe point is an enemy, the animal hands the player to it as that
                // enemy's target.
                GetComponent<AICharacterControl>().target.GetComponent<EnemyAI>().playerDetected=true;
                GetComponent<AICharacterControl>().target.GetComponent<AICharacterControl>().target = gameManager.player.transform;
                // Clearing the target stops the AI from moving to the enemy it has reached.
                GetComponent<AICharacterControl>().target = null;
            }
        }
    }

    //start the animation
    public void StartPanicAfraid()
    {
        isTargeted = true;
        animator.SetBool("PanicAfraid", true);
    }

    //stop the aniimation
    public void StopPanicAfraid()
    {
        isTargeted = false;
        animator.SetBool("PanicAfraid", false);
    }

    public void OutOfAim()
    {
        StopPanicAfraid();
    }

    IEnumerator runToSafe()
    {
        // A zero wait delays the run to the next frame, after the hit animation parameters are
        // set.
        yield return new WaitForSeconds(0);
        isRunToSafe = true;
        RunToSafePoint();
    }

    //get the safe point to which animal should run if it gets hit
    public void RunToSafePoint()
    {
        //stop all the triggers which generates the animation
        canBeTargeted = false;
        animator.SetBool("PanicStand", false);
        OutOfAim();
        int currentSafePointLocal = -1;
        // With more than one point, a new point different from the last is picked, so the animal
        // never runs back to where it is.
        if (safePoints.Length > 1)
        {
            do
            {
                // Random.Range with int arguments excludes the upper bound, so the index stays
                // inside safePoints.
                currentSafePointLocal = Random.Range(0, safePoints.Length);

            } while (currentSafePointLocal == currentSafePoint);
            currentSafePoint = currentSafePointLocal;
        }
        else
        {
            // With one safe point it is always used; with none, the indexing below throws.
            currentSafePointLocal = 0;
        }

        //make sure animal is not doing other actions related to the animals loca, somehtimes it happen, was doing all of them, need to call them becasue of the actions we are triggering such as hit
        animator.SetBool("PanicStand", false);
        animator.SetBool("PanicAfraid", false);

        //send the animal to the chosen safe point
        aicc.SetTarget(safePoints[currentSafePointLocal]);
        nma.speed = agentSpeed;
    }

    /// <summary>
    /// Blocks hits for 0.4 seconds, then allows them again.
    /// </summary>
    public void SetCanBeHit()
    {
        canBeHit = false;
        //allow hits again after a short delay
        StartCoroutine("CanBeHit");
    }

    IEnumerator CanBeHit()
    {
        yield return new WaitForSeconds(0.4f);
        canBeHit = true;
    }

    /// <summary>
    /// Applies damage, scares the animal and its partners, and on the first drop to zero or below
    /// runs death and level events.
    /// </summary>
    public void GetHit(int damage, bool showBlood = true)
    {
        //fail the level if this animal must not be hit
        if (levelFailIfKilled)
        {
            // The level fails on any hit, not only on death.
            gameManager.StartCoroutine("LevelFailed", 1);
        }

        //alert the partners once
        if (!partnersAlerted)
        {
            for (int i = 0; i < partners.Length; i++)
            {
                // Partners with NPCScript panic in place; all others are treated as enemies and
                // must have AICharacterControl and EnemyAI.
                if (partners[i].GetComponent<NPCScript>()!=null)
                {
                    partners[i].GetComponent<NPCScript>().StopCoroutine("runToSafe");
                    partners[i].GetComponent<NPCScript>().isRunToSafe = false;
                    partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
                    partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", true);
                }
                else
                {
                    partners[i].GetComponent<AICharacterControl>().target = gameManager.player.transform;
                    partners[i].GetComponent<EnemyAI>().playerDetected = true;
                }
            }
            partnersAlerted = true;
        }

        // Restarting stops a pending run so repeated hits do not queue several.
        StopCoroutine("runToSafe");
        isRunToSafe = false;

        StartCoroutine("runToSafe");

        animator.SetBool("StartAnim", false);

        animator.SetBool("PanicStand", true);

        animator.SetTrigger("GetHit");

        // Damage is applied only while health is above zero, so extra hits on a dead animal add no
        // blood or sound.
        if (hm.health > 0)
        {
            if(showBlood) Instantiate(bloodParticle, new Vector3 (transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion. identity); // blood effect when hit
            hm.health -= damage;
            if (getHitAudio.Length>0)
            {
                GetComponent<AudioSource>().PlayOneShot(getHitAudio[Random.Range(0,getHitAudio.Length)]);
            }
        }

        //if the animal health falls below zero

        if (hm.health <= 0 && !isDead)
        {
            if (isFood)
            {
                //if an animal is food, it count that food is collected
                gameManager.AddFood(1);
            }

            StopCoroutine("runToSafe");
            isDead = true;
            // Removing the tag keeps tag-based lookups from treating the body as a live target.
            gameObject.tag = "Untagged";

            #region //Instantiate= show object on some condition, Enable= Set an object as active after finishing some task, Disable= Disabling an object after some condition
            for (int i = 0; i < instantiateObject.Length; i++)
            {
                if (instantiateAfter[i]== EnableAfter.AllEnemiesKilled)
                {
                    // Equality, not greater than or equal: the object spawns only when the kill
                    // that reaches foodRequired is this one.
                    if(gameManager.foodCount==gameManager.foodRequired)
                    {
                        GameObject go = Instantiate(instantiateObject[i].gameObject);
                        // Raised 0.1 units so the spawned object does not sit inside the ground.
                        go.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                        go.SetActive(true);
                    }
                }
                else if(instantiateAfter[i]==EnableAfter.NumberOfEnemies)
                {
                    // With numberOfEnemies1[i] of 3, the object spawns only on the kill that makes
                    // foodCount exactly 3.
                    if (gameManager.foodCount == numberOfEnemies1[i])
                    {
                        GameObject go = Instantiate(instantiateObject[i].gameObject);
                        go.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                        go.SetActive(true);
                    }
                }
                else if (instantiateAfter[i] == EnableAfter.ThisEnemyKilled)
                {
                    GameObject go = Instantiate(instantiateObject[i].gameObject);
                    go.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                    go.SetActive(true);
                }
            }

            for (int i = 0; i < enableObject.Length; i++)
            {
                if(enableAfter[i] == EnableAfter.AllEnemiesKilled)
                {
                    if(gameManager.foodCount==gameManager.foodRequired)
                    {
                        enableObject[i].SetActive(true);
                    }
                }
                else if (enableAfter[i] == EnableAfter.NumberOfEnemies)
                {
                    if (gameManager.foodCount == numberOfEnemies2[i])
                    {
                        enableObject[i].SetActive(true);
                    }
                }
                else if (enableAfter[i] == EnableAfter.ThisEnemyKilled)
                {
                    enableObject[i].SetActive(true);
                }
            }

            for (int i = 0; i < disableobject.Length; i++)
            {
                if (disableAfter[i] == DisableAfter.AllEnemiesKilledDisableAfter)
                {
                    if (gameManager.foodCount == gameManager.foodRequired)
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else if (disableAfter[i] == DisableAfter.NumberOfEnemiesDisableAfter)
                {
                    if (gameManager.foodCount == numberOfEnemies4[i])
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else if (disableAfter[i] == DisableAfter.ThisEnemyKilledDisableAfter)
                {
                    disableobject[i].SetActive(false);
                }
            }
            #endregion 

            animator.SetBool("Dead", true);

            if(GetComponent<RunCirclesNavMesh>())
            {
                GetComponent<RunCirclesNavMesh>().enabled = false;
            }

            if(GetComponent<AICharacterControl>())
            {
                GetComponent<AICharacterControl>().enabled = false;
            }

            if(GetComponent<NavMeshAgent>())
            {
                // Speed is zeroed before the agent is disabled further down.
                GetComponent<NavMeshAgent>().speed = 0;
            }

            if (GetComponent<CapsuleCollider>())
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }

            if (GetComponent<NPCScript>())
            {
                GetComponent<NPCScript>().enabled = false;
            }

            if (GetComponent<NavMeshAgent>())
            {
                GetComponent<NavMeshAgent>().enabled = false;
            }

            if(GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }

            childSprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sprite in childSprites)
            {
                // Only a child named exactly "radarSprite" is hidden, taking the animal off the
                // radar.
                if (sprite.transform.name == "radarSprite")
                {
                    sprite.transform.gameObject.SetActive(false);
                }
            }
        }
    }

    //kill the animal from an animation event
    public void CallGetHitFromAnimator()
    {
        // 1000 damage kills the animal, with no blood particle.
        GetHit(1000,false);
    }

    //kill the animal if the player's car runs into it
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("PlayerCar"))
        {
            // A collider tagged PlayerCar kills the animal outright.
            GetHit(1000, false);
        }
    }
}
