/*
 * Keeps a network-synchronized list of cards with shuffle, lookup, removal and number-ordered
 * insertion helpers. Lookup and removal match cards through Card.Same. Each card is written to the
 * wire as five packed unsigned integers and read back in the same field order. CopyNew gives
 * callers a plain list detached from synchronization.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class SyncListCard : SyncListStruct<Card>
{
    
    public SyncListCard() { }




    public void Randomize()
    {
        // Performs Count swaps between two random positions, which may coincide; an empty list is
        // left untouched.
        for (int i = 0, j = Count; i < j; i++) {
            int c = Random.Range(0, j);
            int d = Random.Range(0, j);
            Card temp = this[c];
            this[c] = this[d];
            this[d] = temp;
        }
    }
    public static List<Card> Randomize(List<Card> rawList) {
        for (int i = 0, j = rawList.Count; i < j; i++)
        {
            int c = Random.Range(0, j);
            int d = Random.Range(0, j);
            Card temp = rawList[c];
            rawList[c] = rawList[d];
            rawList[d] = temp;
        }
        return rawList;
    }

    /// <summary>
    /// Removes only the first matching card.
    /// </summary>
    public bool Remove(Card c)
    {
        int i = 0;
        bool result = false;
        for (; i < this.Count; i++)
        {
            if (this[i].Same(c))
            {
                result = true;
                break;
            }
        }
        if (result)
        {
            this.RemoveAt(i);
        }
        return result;
    }


    public bool Exist(Card c)
    {
        int i = 0;
        bool result = false;
        for (; i < this.Count; i++)
        {
            if (this[i].Same(c))
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Inserts before the first card whose number is not smaller, so inserting 5 into [3,5,7] lands
    /// at index 1, ahead of the existing 5.
    /// </summary>
    public int SortAdd(Card c)
    {
        int count = Count;
        for (int i = 0; i < count; i++)
        {
            
            if (c.number <= this[i].number)
            {
                Insert(i, c);
                return i;
            }
        }
        

        // No smaller-or-equal slot was found, so the card goes at the end and the returned value
        // is the new Count.
        Add(c);

        return Count;
    }



    public List<Card> CopyNew()
    {
        List<Card> result = new List<Card>();
        
        foreach(Card c in this)
        {
            result.Add(c);
        }
        return result;
    }


    public override void SerializeItem(NetworkWriter writer, Card item)
    {
        // Negative values such as the joker markers become large unsigned values here and return
        // to their signed values when DeserializeItem casts them back.
        writer.WritePackedUInt32((uint)item.number);
        writer.WritePackedUInt32((uint)item.pattern);
        writer.WritePackedUInt32((uint)item.deckidx);
        writer.WritePackedUInt32((uint)item.coverState);
        writer.WritePackedUInt32((uint)item.cardtype);
    }

    public override Card DeserializeItem(NetworkReader reader)
    {
        // Fields must be read in the order SerializeItem writes them.
        return new Card()
        {
            number = (int)reader.ReadPackedUInt32(),
            pattern = (int)reader.ReadPackedUInt32(),
            deckidx = (int)reader.ReadPackedUInt32(),
            coverState = (int)reader.ReadPackedUInt32(),
            cardtype = (int)reader.ReadPackedUInt32(),
            
        };
    }

}
