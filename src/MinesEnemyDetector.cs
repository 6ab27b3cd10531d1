/*
 * Finds enemies within a radius of a centre transform and keeps them ordered nearest first.
 * DetectEnemiesInArea rebuilds the cached list from AI_Enemy.listEnemyInScene on each call and
 * returns its count. GetDetectedEnemy returns a copy of the most recent result, so it must follow
 * a detect call.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MinesEnemyDetector
{
    private class SortEnemies : IComparer<AI_Enemy>
    {
        private Transform targetTransform = null;

        public SortEnemies(Transform targetTransform)
        {
            this.targetTransform = targetTransform;
        }

        #region IComparer implementation

        public int Compare(AI_Enemy x, AI_Enemy y)
        {
            // Orders by ascending distance to the target transform; equal distances return 1
            // rather than 0.
            if (Vector3.Distance(x.CachedTransform.position, targetTransform.position) < Vector3.Distance(y.CachedTransform.position, targetTransform.position))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        #endregion
    }

    private List<AI_Enemy> cachedDetectedEnemy = new List<AI_Enemy>();

    private Transform centerTransform = null;

    private float radius = 0f;

    public MinesEnemyDetector(Transform centerTransform, float radius)
    {
        this.radius = radius;
        this.centerTransform = centerTransform;
    }

    public int DetectEnemiesInArea()
    {
        cachedDetectedEnemy.Clear();

        foreach (var item in AI_Enemy.listEnemyInScene)
        {
            // Strict comparison, so an enemy exactly at the radius is left out.
            if (Vector3.Distance(centerTransform.position, item.Value.CachedTransform.position) < radius)
            {
                cachedDetectedEnemy.Add(item.Value);
            }
        }

        // Sorts nearest to the centre first.
        cachedDetectedEnemy.Sort(new SortEnemies(this.centerTransform));

        return cachedDetectedEnemy.Count;
    }

    public List<AI_Enemy> GetDetectedEnemy()
    {
        return new List<AI_Enemy>(cachedDetectedEnemy);
    }
}
