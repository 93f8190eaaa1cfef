/*
 * Tracks which cards, friends, gallery groups and items the player has not looked at yet, and
 * which dungeon detail pages were already opened. Cards, friends and gallery groups are plain
 * membership sets. Items carry a count of new units, which is kept only while it is positive. The
 * RemoveRedundent methods prune markers for cards, friends and items the player no longer has.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix
{
    public class DataNewState
    {
        [ODataGenCode(DataGenCode.SKIP)] // special serialization
        public SerializableHash<long>    cardIsNew            = new SerializableHash<long>();
        [ODataGenCode(DataGenCode.SKIP)] // special serialization
        public SerializableHash<long>    friendIsNew          = new SerializableHash<long>();
        [ODataGenCode(DataGenCode.SKIP)] // special serialization
        public SerializableDictionary<int, int> itemNewCount    = new SerializableDictionary<int, int>();

        [ODataGenCode(DataGenCode.SKIP)] // special serialization
        public SerializableHash<int>     galleryGroupIsNew    = new SerializableHash<int>();

        /// <summary>
        /// Unlike the other sets, this one records pages already opened rather than things that are
        /// still new.
        /// </summary>
        [ODataGenCode(DataGenCode.SKIP)] // special serialization
        public SerializableHash<int>     dungeonDetailsVisited    = new SerializableHash<int>();

        public DataNewState()
        {
        }

        public bool IsCardNew(long cardSerial)
        {
            return cardIsNew.Contains(cardSerial);
        }

        public void ClearCardNew(long cardSerial)
        {
            cardIsNew.Remove(cardSerial);
        }

        public void SetCardNew(long cardSerial)
        {
            cardIsNew.Add(cardSerial);
        }

        public void ClearAllCardNew()
        {
            cardIsNew.Clear();
        }

        public bool IsDungeonDetailsVisited(int dungeonId)
        {
            return dungeonDetailsVisited.Contains(dungeonId);
        }

        public void SetDungeonDetailsVisited(int dungeonId)
        {
            dungeonDetailsVisited.Add(dungeonId);
        }

        
        public void ClearDungeonDetailsVisited(int dungeonId)
        {
            dungeonDetailsVisited.Remove(dungeonId);
        }

        public bool IsFriendNew(long roleid)
        {
            return friendIsNew.Contains(roleid);
        }

        public void SetFriendNew(long roleid, bool setNew)
        {
            if (setNew)
            {
                friendIsNew.Add(roleid);
            }
            else
            {
                friendIsNew.Remove(roleid);
            }
        }

        public int ItemNewCount(int id)
        {
            // Items without an entry count as zero new units.
            if (itemNewCount.ContainsKey(id))
            {
                return itemNewCount[id];
            }
            return 0;
        }

        public bool IsItemNew(int id)
        {
            // Because SetItemNewCount never stores zero or less, presence of a key means the item
            // has new units.
            return itemNewCount.ContainsKey(id);
        }

        public void AddNewItem(int id, int inc)
        {
            // A negative inc lowers the count; for example, 3 new with inc -5 gives -2, which
            // removes the entry.
            SetItemNewCount(id, ItemNewCount(id) + inc);
        }

        public void LimitNewCountTo(int id, int count)
        {
            // Caps the count without ever raising it. An item with no entry stays absent, because
            // the minimum with zero is zero or less.
            SetItemNewCount(id, Math.Min(ItemNewCount(id), count));
        }

        public void SetItemNewCount(int id, int count)
        {
            // Only positive counts are stored; anything else removes the entry.
            if (count > 0)
            {
                itemNewCount[id] = count;
            }
            else if (itemNewCount.ContainsKey(id))
            {
                itemNewCount.Remove(id);
            }
        }

        public void ClearAllItemNew()
        {
            itemNewCount.Clear();
        }

        public int ItemNewTotal()
        {
            int res = 0;
            // Adds up new units, not distinct items: two items with 3 and 4 new units give 7.
            foreach (var pair in itemNewCount)
            {
                res += pair.Value;
            }
            return res;
        }

        public void RemoveRedundentCard(DataCardSystem cards)
        {
            // Drops card markers whose serial the card system no longer reports, so markers for
            // removed cards do not linger.
            cardIsNew.RemoveWhere(o => !cards.HasCard(o));
        }

        public void RemoveRedundentFriend(DataFriendList friends)
        {
            friendIsNew.RemoveWhere(o => !friends.HasFriend(o));
        }

        public void RemoveRedundentItem(DataItemSystem items)
        {
            // Keys are copied to an array first, because removing from the dictionary while
            // enumerating it would throw.
            var keys = itemNewCount.Keys.ToArray();
            foreach (var key in keys)
            {
                if (!items.HasItem(key))
                {
                    itemNewCount.Remove(key);
                }
            }
        }

        public bool IsGalleryGroupNew(int groupId)
        {
            return galleryGroupIsNew.Contains(groupId);
        }

        public void ClearGalleryGroupNew(int groupId)
        {
            galleryGroupIsNew.Remove(groupId);
        }

        public void SetGalleryGroupNew(int groupId)
        {
            galleryGroupIsNew.Add(groupId);
        }

        public void ClearAllGalleryGroupNew()
        {
            galleryGroupIsNew.Clear();
        }

        public int GalleryGroupNewTotal()
        {
            // Counts marked groups, each group adding one.
            return galleryGroupIsNew.Count;
        }
    }
}
