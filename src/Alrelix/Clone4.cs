/*
 * Acts as a one-shot trigger that configures and activates a pair of line objects according to the
 * tag of whatever first enters it. entry4 latches on the first contact with a recognised tag,
 * after which every entry returns immediately; contacts with other tags leave it unset. Both lines
 * are handled together, and their tags and PlayerDemo routes are fixed strings apart from pathf.
 * Player contacts set the pair up as Finish lines and enemy contacts as EnemyS lines. Enemy
 * segment contacts retag them as Enemy lines, and finish contacts only activate them.
 */
using UnityEngine;
namespace Alrelix
{
    public class Clone4 : MonoBehaviour
    {
        /// <summary>
        /// Only indices 0 and 1 are used, in every branch that acts, and mr is indexed the same
        /// way.
        /// </summary>
        public GameObject[] lines4;
        public Material mts4;
        public Renderer[] mr;
        /// <summary>
        /// Copied into wayt[0] of both lines; it is the only route entry not fixed in code.
        /// </summary>
        public string pathf;
        bool entry4;
        private void OnTriggerEnter2D(Collider2D other)
        {
            //ENTRY STAFF
            if ((other.gameObject.tag == "Player" | other.gameObject.tag == "PlayerR"))
            {
                if (!entry4)
                {
                    // Latched first, so any later contact, even within the same physics step,
                    // returns at once.
                    entry4 = true;
                    lines4[0].GetComponent<PlayerDemo>().wayt[0] = pathf;
                    lines4[1].GetComponent<PlayerDemo>().wayt[0] = pathf;
                    lines4[0].GetComponent<PlayerDemo>().wayt[1] = "FinishR";
                    lines4[1].GetComponent<PlayerDemo>().wayt[1] = "Finish";
                    lines4[0].GetComponent<PlayerDemo>().wayt[2] = "EnemySR";
                    lines4[1].GetComponent<PlayerDemo>().wayt[2] = "EnemyS";
                    lines4[0].tag = "Finish";
                    lines4[1].tag = "FinishR";
                    lines4[0].SetActive(true);
                    lines4[1].SetActive(true);
                }
                else
                {
                    
                    return;
                }
            }
            //FINISH-LINE SEG-M
            else if ((other.gameObject.tag == "Finish") | (other.gameObject.tag == "FinishR"))
            {
                if (!entry4)
                {
                    entry4 = true;

                    lines4[0].SetActive(true);
                    lines4[1].SetActive(true);
                }
                else
                {
                   
                    return;
                }

            }
            //ENEMY-LINE
            else if ((other.gameObject.tag == "Enemy" | other.gameObject.tag == "EnemyR"))
            {
                if (!entry4)
                {
                    entry4 = true;
                    lines4[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts4.color;
                    lines4[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts4.color;
                    // Enemy contacts produce the segment-middle tags EnemyS and EnemySR, the
                    // reverse of the mapping in the EnemyS branch below.
                    lines4[0].tag = "EnemyS";
                    lines4[1].tag = "EnemySR";

                    lines4[0].GetComponent<PlayerDemo>().wayt[0] = pathf;
                    lines4[1].GetComponent<PlayerDemo>().wayt[0] = pathf;
                    lines4[0].GetComponent<PlayerDemo>().wayt[1] = "FinishR";
                    lines4[1].GetComponent<PlayerDemo>().wayt[1] = "Finish";
                    lines4[0].GetComponent<PlayerDemo>().wayt[2] = "EnemySR";
                    lines4[1].GetComponent<PlayerDemo>().wayt[2] = "EnemyS";

                    mr[0].sharedMaterial = mts4;
                    mr[1].sharedMaterial = mts4;
                    lines4[1].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts4.color;
                    lines4[1].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts4.color;
                    lines4[0].SetActive(true);
                    lines4[1].SetActive(true);
                }
                else
                {
                    
                    return;
                }
            }
            //ENEMY-LINE-SEG-MIDDLE
            else if ((other.gameObject.tag == "EnemyS" | other.gameObject.tag == "EnemySR"))
            {
                if (!entry4)
                {
                    entry4 = true;
                    lines4[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts4.color;
                    lines4[0].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts4.color;
                    // Only tags, colours and materials change here; the PlayerDemo routes keep
                    // whatever they held before.
                    lines4[0].tag = "Enemy";
                    lines4[1].tag = "EnemyR";

                    mr[0].sharedMaterial = mts4;
                    mr[1].sharedMaterial = mts4;

                    lines4[1].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().StartColor = mts4.color;
                    lines4[1].GetComponent<DigitalRuby.AnimatedLineRenderer.AnimatedLineRenderer>().EndColor = mts4.color;
                    lines4[0].SetActive(true);
                    lines4[1].SetActive(true);
                }
                else
                {
                    
                    return;
                }
            }
            else
            {
                
                return;
            }

        }
    }
}
