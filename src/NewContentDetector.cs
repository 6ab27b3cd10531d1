/*
 * Keeps a queue of spells, towers and monsters that are unlocked but not yet shown to the player.
 * Reinit rebuilds the queue by scanning the static lists, and it subscribes to the lock manager so
 * later unlocks are appended. GetContentForDemonstrate takes the oldest item and marks it shown in
 * Profile, so later scans skip it. UnInit removes the three handlers that Reinit added.
 */
using System;
using System.Collections.Generic;

    public class NewContentDetector
    {
        public Action<NewContenData> OnNewContentAddedEvent;

        readonly List<NewContenData> allNewContents = new List<NewContenData>();
  
        /// <summary>
        /// Subscribes to the scene's lock manager and rescans; what was queued before is dropped,
        /// as the scan finds again whatever is still unseen.
        /// </summary>
        public void Reinit()
        {
            allNewContents.Clear();
            OpenLockManeger.i.ChangeLockedSpellWithIndex += OnChangedSpellsAvailability;
            OpenLockManeger.i.ChangeLockedTowerWithIndex += OnChangedTowerAvailability;
            OpenLockManeger.i.ChangeLockedMonsterWithIndex += OnChangedMonsterAvailability;
            
            SearchNewContent();
        }

        public NewContenData GetContentForDemonstrate()
        {
            // Returns null on an empty queue, so a caller can drain the queue by calling until it
            // gets null.
            if (allNewContents.Count == 0) return null;
            

            // First in, first out. The item is marked shown when it is taken, not when it is
            // displayed.
            var temp = allNewContents[0];
            Profile.SetNewOpenContent(temp.ContentType, temp.IndexInStaticBaseInformation);
            allNewContents.RemoveAt(0);

            return temp;
        }

        public void UnInit()
        {
            OpenLockManeger.i.ChangeLockedTowerWithIndex -= OnChangedTowerAvailability;
            OpenLockManeger.i.ChangeLockedMonsterWithIndex -= OnChangedMonsterAvailability;
            OpenLockManeger.i.ChangeLockedSpellWithIndex -= OnChangedSpellsAvailability;
        }
        void SearchNewContent()
        {
            // Scans spells, then towers, then monsters, so queue order follows that. Items found
            // by the scan raise no OnNewContentAddedEvent.
            for (int i = 0; i < StaticBaseInformation.instance.spells.Count; i++)
            {
                 if(!Profile.TestOpenContentSpells(i) && OpenLockManeger.TestLockSpell(i))
                     allNewContents.Add(new NewContenData(ContentType.Spell, i));
            }
            for (int i = 0; i < StaticBaseInformation.instance.towers.Count; i++)
            {
                if(!Profile.TestOpenContentTowers(i) && OpenLockManeger.i.TestOnLockTowers(i))
                    allNewContents.Add(new NewContenData(ContentType.Tower, i));
            }

            for (int i = 0; i < StaticBaseInformation.instance.monsters.Count; i++)
            {
                if(!Profile.TestOpenContentMonster(i) && OpenLockManeger.i.TestUnlockMonster(i))
                    allNewContents.Add(new NewContenData(ContentType.Monster, i));
            }
        }

        /// <summary>
        /// The three handlers queue whatever index the lock manager reports, without checking
        /// Profile's shown flags.
        /// </summary>
        private void OnChangedTowerAvailability(int contentIndex)
        {
            AddNewContent(ContentType.Tower, contentIndex);
        }
        private void OnChangedMonsterAvailability(int contenIndex)
        {
            AddNewContent(ContentType.Monster, contenIndex);
        }

        private void OnChangedSpellsAvailability(int contentIndex)
        {
            AddNewContent(ContentType.Spell, contentIndex);
        }

        /// <summary>
        /// An item already queued is not queued again.
        /// </summary>
        private void AddNewContent(ContentType type, int index)
        {
            if (allNewContents.Exists(c => c.ContentType == type && c.IndexInStaticBaseInformation == index)) return;
            var content = new NewContenData(type, index);
            allNewContents.Add(content);
            
            // Raised after the item is queued, so a handler can take it with
            // GetContentForDemonstrate right away.
            if (OnNewContentAddedEvent != null)
                OnNewContentAddedEvent(content);
        }
        
        /// <summary>
        /// Holds a content kind and an index into the matching StaticBaseInformation list. Neither
        /// can change after construction.
        /// </summary>
        public class NewContenData
        {
            public NewContenData(ContentType contentType, int indexInStaticBaseInformation)
            {
                ContentType = contentType;
                IndexInStaticBaseInformation = indexInStaticBaseInformation;
            }
            public ContentType ContentType { get; private set; }
            public int IndexInStaticBaseInformation { get; private set; }
        }
    }
