/*
 * Singleton that spawns and recycles coin items. Initialize creates the lists, the pool and an
 * "Item" parent object, and must run before Load, which prefills the pool with 20 coins.
 * GenerateItem rolls a level-scaled chance and places up to five coins in a row behind a position,
 * taking them from the pool or creating new ones. RemoveItemForDistance, RemoveItem and Clear move
 * active items back to the pool, and Destroy releases everything.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class cItemManager : cSingleton<cItemManager>
{
    /// <summary>
    /// Reused buffer for building the resource path in CreateItem.
    /// </summary>
    private StringBuilder _stringBuilder = null;

    private cGameObjectPoolQueue<cItemBase> _itemPoolQueue = null;

    private List<cItemBase> _itemList = null;
    /// <summary>
    /// Scratch list for RemoveItemForDistance, so _itemList is not changed while it is being looped
    /// over.
    /// </summary>
    private List<cItemBase> _removeItemList = null;

    private Transform _parentTransform = null;

    // 제거 거리
    private const float         REMOVE_DISTANCE                     = 5;
    // 간격 
    private const float         INTERVAL = 0.6f;

    #region LifeCycle

    public cItemManager()
    {

    }
    /// <summary>
    /// Each field is created only when null, so a repeat call keeps current contents and a call
    /// after Destroy rebuilds everything.
    /// </summary>
    public void Initialize()
    {
        if (_stringBuilder == null)
        {
            _stringBuilder = new StringBuilder();
        }

        if (_itemPoolQueue == null)
        {
            _itemPoolQueue = new cGameObjectPoolQueue<cItemBase>();
        }

        if( _itemList == null)
        {
            _itemList = new List<cItemBase>();
        }

        if (_removeItemList == null)
        {
            _removeItemList = new List<cItemBase>();
        }

        if( _parentTransform == null)
        {
            _parentTransform = new GameObject().transform;
            _parentTransform.name = "Item";
        }
    }

    public void Load()
    {
        // 개수만큼 생성한다
        for (int index = 0; index < 20; ++index)
        {
            // A null result stops prefilling early, leaving fewer than 20 items in the pool.
            var item = CreateItem();
            if (item == null)
            {
                return;
            }
            _itemPoolQueue.Push(item);
        }
    }

    /// <summary>
    /// 생성
    /// </summary>
    /// <returns></returns>
    private cItemBase CreateItem()
    {
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Item/");
        _stringBuilder.Append( "Coin");
        // Every item loads from the resource path Item/Coin, so the pool holds only coins.
        var item = cResourceManager.Instantiate<cItemBase>(_stringBuilder.ToString());
        item.SetParent(_parentTransform);     

        return item;
    }

    public void GenerateItem( Vector3 inPosition , float inObstacleInterval )
    {
        // 코인 획득 확률을 확인 한다 
        float coinRate = (cUserInfo.UserInfoData.PlayLevel / cExcelDataManager.CommonData.maxLevel * cExcelDataManager.CommonData.maxCoinRate) + cExcelDataManager.CommonData.minCoinRate;
        // coinRate is a percent that rises with PlayLevel from minCoinRate; e.g. at maxLevel with
        // maxCoinRate 40 and minCoinRate 20 it is 60, so integer rolls 0 to 60 spawn coins and 61
        // to 99 spawn nothing.
        float rand = Random.Range(0, 100);
        if( coinRate < rand)
        {
            return;
        }

        // Lowest z a coin may take: one obstacle interval behind inPosition; the first coin past
        // it ends the row.
        float resultPositionZ = inPosition.z - inObstacleInterval;
        cItemBase item = null;
        Vector3 itemPosition = Vector3.zero;
                
        // One roll sets the whole row length: each next coin needs the roll below its own rate, so
        // with rates 100, 80, 60, 40, 20 a roll of 50 places three coins.
        float itemRate = Random.Range(0, 100);

        int count = 5;
        for( int index = 0; index < count; ++index)
        {
            if( IsGenerate(itemRate, index) == false)
            {
                break;
            }

            // Coins step backward along z by INTERVAL: 0, 0.6, 1.2 and so on behind inPosition.
            itemPosition = inPosition + (Vector3.back * (INTERVAL * index));
            if( itemPosition.z < resultPositionZ)
            {
                break;
            }
            item = GetItem();
            item.SetPosition(itemPosition);
            _itemList.Add(item);
        }
    }


    private bool IsGenerate(float inRate, int inIndex)
    {
        float generateRate = 0f;

        if( inIndex == 0)
        {
            generateRate = cExcelDataManager.CommonData.coin1Rate;
        }
        else if( inIndex == 1)
        {
            generateRate = cExcelDataManager.CommonData.coin2Rate;
        }
        else if( inIndex == 2)
        {
            generateRate = cExcelDataManager.CommonData.coin3Rate;
        }
        else if( inIndex == 3)
        {
            generateRate = cExcelDataManager.CommonData.coin4Rate;
        }
        else
        {
            // Index 4 and any higher index use coin5Rate.
            generateRate = cExcelDataManager.CommonData.coin5Rate;
        }
        
        // Strict less-than: a roll equal to the rate fails, so a rate of 0 never places that coin.
        if( inRate < generateRate)
        {
            return true;
        }

        return false;
    }

    private cItemBase GetItem()
    {
        cItemBase item = null;

        // An empty pool falls back to creating a new coin, so active coins are not capped at the
        // 20 prefilled.
        if ( _itemPoolQueue.GetCount() != 0)
        {
            item = _itemPoolQueue.Pop();
        }
        else
        {
            item = CreateItem();
        }
        return item;
    }

    public void RemoveItemForDistance( Vector3 inTargetPosition )
    {
        float distance = 0f;
        for( int i = 0; i < _itemList.Count; ++i)
        {
            // Only z distance counts; items more than 5 units behind the target are collected.
            distance = inTargetPosition.z - _itemList[i].GetPosition().z;
            if( distance > REMOVE_DISTANCE)
            {
                _removeItemList.Add(_itemList[i]);
            }            
        }

        cItemBase removeItem = null;
        for( int i = 0; i < _removeItemList.Count; ++i)
        {
            removeItem = _removeItemList[i];
            _itemList.Remove(removeItem);
            _itemPoolQueue.Push(removeItem);
        }

        // Cleared so the next call starts with an empty scratch list.
        _removeItemList.Clear();
    }

    public void RemoveItem( cItemBase inItem )
    {
        // Called from cCoin.OnExcute on pickup to move the coin from the active list to the pool.
        _itemList.Remove(inItem);
        _itemPoolQueue.Push(inItem);        
    }

    public void FixedUpdate()
    {

    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Clear()
    {
        // 리스트에 있는 아이템을 전부 Pool로 돌려준다 
        cItemBase item = null;

        // Takes index 0 until the list is empty, returning every active item to the pool without
        // destroying it.
        while( _itemList.Count > 0)
        {
            item = _itemList[0];
            _itemList.Remove(item);
            _itemPoolQueue.Push(item);
        }     
    }

    /// <summary>
    /// 제거
    /// </summary>
    public void Destroy()
    {
        // Pooled items are released through the pool's Destroy; active items are not in the pool,
        // so their GameObjects are destroyed one by one below.
        if( _itemPoolQueue != null )
        {
            _itemPoolQueue.Destroy();
            _itemPoolQueue = null;
        }
        if (_removeItemList != null)
        {
            _removeItemList.Clear();
            _removeItemList = null;
        }
        if ( _itemList != null )
        {
            cItemBase item = null;
            while(_itemList.Count > 0)
            {
                item = _itemList[0];
                _itemList.Remove(item);
                GameObject.Destroy(item.GameObject);
                item = null;
            }
            _itemList.Clear();
            _itemList = null;           
        }

        if( _parentTransform != null)
        {
            // Destroying the parent also destroys any children still under it.
            GameObject.Destroy(_parentTransform.gameObject);
            _parentTransform = null;
        }
    }
    #endregion
}
