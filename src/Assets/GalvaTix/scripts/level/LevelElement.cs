/*
 * Places a level segment, and segments nested in it, each a speed-dependent gap to the right of
 * the one before. Start records the world and local positions, gathers descendant segments sorted
 * left to right by start marker, makes both markers triggers and registers with the Resetter.
 * Place moves the segment and chains its children after it, and Reset restores the recorded
 * position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.GalvaTix.scripts.interfaces;

namespace Assets.GalvaTix.scripts.level
{
    public class LevelElement : MonoBehaviour, Resettable, IComparable
    {
        private const string LOG_PREFIX = "[LevelElement] ";

        public GameObject startElement;
        public GameObject endElement;
        public float distanceFactor = 1f;

        private Vector3 startPosition;
        /// <summary>
        /// Descendant segments other than this one, in left-to-right order, placed as a chain by
        /// Place.
        /// </summary>
        private LinkedList<LevelElement> childElements = new LinkedList<LevelElement>();
        private Vector3 localStartPosition = Vector3.zero;

        private void Start()
        {
            this.startPosition = transform.position;
            this.localStartPosition = transform.localPosition;
            LevelElement[] childs = GetComponentsInChildren<LevelElement>();
            if (childs.Length > 0)
            {
                // Array.Sort goes through CompareTo, ordering the segments by the x of their start
                // marker; GetComponentsInChildren also returns this component itself, hence the
                // skip below.
                Array.Sort(childs);
                for (int i = 0; i < childs.Length; i++)
                {
                    if (childs[i] == this)
                    {
                        continue;
                    }
                    this.childElements.AddLast(childs[i]);
                }
            }
            this.startElement.collider.isTrigger = true;
            this.endElement.collider.isTrigger = true;
            Resetter.GetInstance().Register(this);
        }

        public Vector3 StartPosition { get { return this.startElement.transform.position; } }
        public Vector3 EndPosition { get { return this.endElement.transform.position; } }

        public void Place(LevelElement last, float lastDistanceFactor)
        {
            // Restoring the local offset first makes the y read below the segment's own starting
            // height under its parent, not one left by an earlier placement.
            transform.localPosition = localStartPosition;
            float x;
            if (last == null)
            {
                x = LevelGenerator.GetInstance().transform.position.x;
            }
            else
            {
                x = last.EndPosition.x;
            }
            // The gap grows with the player's current speed: at speed 8 and factor 1 the segment
            // starts 8 × JUMP_DISTANCE_FACTOR to the right of x.
            float distance = Player.GetInstance().CurrentSpeed * Constants.JUMP_DISTANCE_FACTOR * lastDistanceFactor;
            Vector3 pos = new Vector3(x + distance, transform.position.y, 1f);
            this.transform.position = pos;
            if (this.childElements.Count > 1)
            {
                // The first child only moves with this transform; each later child is placed after
                // its predecessor, with this segment's distanceFactor as the gap multiplier.
                LinkedListNode<LevelElement> i = childElements.First.Next;
                while (i != null)
                {
                    i.Value.Place(i.Previous.Value, distanceFactor);
                    i = i.Next;
                }
            }
        }

        public void Place(LevelElement last)
        {
            Place(last, 1f);
        }

        public void Reset()
        {
            this.transform.position = this.startPosition;
            transform.localPosition = localStartPosition;
        }

        public int CompareTo(object obj)
        {
            if (obj is LevelElement)
            {
                LevelElement le = (LevelElement)obj;
                int result = 0;
                // Dividing the difference by its absolute value yields only -1, 0 or 1: start x 3
                // against 5 gives -2 / 2 = -1.
                float diff = Mathf.Abs(StartPosition.x - le.StartPosition.x);
                if (diff != 0)
                {
                    result = (int)((StartPosition.x - le.StartPosition.x) / diff);
                }
                return result;
            }
            throw new ArgumentException("Object is not a LevelElement");
        }
    }
}
