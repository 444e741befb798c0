/*
 * Keeps a window of at most three level segments ahead of the player, drawn at random from a pool.
 * Generation begins when the player enters this object's trigger. From then on, whenever the
 * player passes the middle segment, the oldest one returns to the pool and a new one is appended.
 * The drawn indices are stored so that a reset can rebuild the same sequence, which daily mode
 * uses together with a date-based seed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.GalvaTix.scripts.interfaces;

namespace Assets.GalvaTix.scripts.level
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class LevelGenerator : MonoBehaviour, Resettable
    {
        private const string LOG_PREFIX = "[LevelGenerator] ";

        private static LevelGenerator singleton;
        public LevelElement[] differentElements;

        private LinkedList<LevelElement> currentElements = new LinkedList<LevelElement>();
        private List<LevelElement> available = new List<LevelElement>();
        private List<int> randoms = new List<int>();
        private int elementCounter = 0;
        private bool initialized;
        private bool isDaily;

        public static LevelGenerator GetInstance()
        {
            return singleton;
        }

        void Start()
        {
            this.isDaily = Application.loadedLevel == Constants.SCENE_DAILY;
            if (this.isDaily)
            {
                // Daily mode seeds Unity's random generator from the year, a two-digit month and a
                // two-digit day, so month 3 day 7 gives the year followed by 0307 and the same
                // seed is used for every run that day.
                string month = string.Empty + DateTime.Today.Month;
                string day = string.Empty + (DateTime.Today.Day);
                if (month.Length < 2) month = "0" + month;
                if (day.Length < 2) day = "0" + day;
                string seed = DateTime.Today.Year + month + day;
                Debug.Log("Todays seed: " + seed);
                UnityEngine.Random.seed = int.Parse(seed);
            }
            if (singleton != null)
            {
                Debug.LogWarning(LOG_PREFIX + "Start: An instance is already available!");
                enabled = false;
            }
            else
            {
                singleton = this;
            }
            fillAvailable();
            collider2D.isTrigger = true;
            Debug.Log(LOG_PREFIX + "Start: Don't forget to move the collider where you want the generation to start!");
            Resetter.GetInstance().Register(this);
        }

        private void fillAvailable()
        {
            foreach (LevelElement elem in differentElements)
            {
                available.Add(elem);
            }
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.GetComponent<Player>() != null && !initialized)
            {
                initialized = true;
                // The first three calls fill the window without recycling, so differentElements
                // needs at least three entries.
                moveElement();
                moveElement();
                moveElement();
            }
        }

        void Update()
        {
            if (currentElements.Count < 3)
            {
                return;
            }
            // The window holds three segments here, so this is the middle one; after moveElement
            // the new middle becomes the next threshold.
            if (Player.GetInstance().transform.position.x > currentElements.Last.Previous.Value.StartPosition.x)
            {
                moveElement();
            }
        }

        private void moveElement()
        {
            if (currentElements.Count >= 3)
            {
                // The oldest segment goes to the end of the pool before the draw, so it can be
                // picked again.
                available.Add(currentElements.First.Value);
                currentElements.RemoveFirst();
            }
            // Each draw is an index into available as it stood at that step, stored by step
            // number; after Reset the pool refills in the same order, so replaying the stored
            // indices rebuilds the same sequence.
            if (randoms.Count <= this.elementCounter)
            {
                randoms.Add(UnityEngine.Random.Range(0, available.Count));
                Debug.Log("adding random to list");
            }
            int rand = randoms[this.elementCounter];
            this.elementCounter++;
            LevelElement current = available[rand];
            available.Remove(current);
            LevelElement last = null;
            if (currentElements.Count > 0)
            {
                last = currentElements.Last.Value;
                current.transform.position = last.EndPosition;
            }
            else
            {
                //if this is the first element, it will be placed at the generators position
                current.transform.position = transform.position;
            }
            current.Place(last);
            currentElements.AddLast(current);
        }

        public void Reset()
        {
            currentElements = new LinkedList<LevelElement>();
            available = new List<LevelElement>();
            initialized = false;
            fillAvailable();
            this.elementCounter = 0;
            // Only outside daily mode are the stored draws dropped, so a daily restart repeats the
            // layout while a normal one draws anew.
            if (!this.isDaily)
            {
                this.randoms = new List<int>();
            }
        }

    }
}
