using System;
using System.Collections.Generic;

using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Builds mine spawn points from the real routes, one per route, at the point closest to the ring
/// of radius minesStayRadius around the tower.
/// </summary>
public class MinesPositionsGenerator
{
    public List<Vector3> GetPointsForSpawnMines(float height, float minDistanceBetweenMines, float minesStayRadius, int minPoints = 0)
    {
        List<Vector3> pointsForCalculateCenter = new List<Vector3>();

        float minDistance = Single.MaxValue;
        Vector3 resultPoint = new Vector3();
        Vector3 tower = DefenderObject.i.Tower.position;

        List<Marshut> realMarsruts = this.GetRealMarshruts();

        foreach (var item in realMarsruts)
        {
            float distance;
            for (int i = 0; i < item.arrayPoints.Length; i++)
            {
                distance = Vector3.Distance(item.arrayPoints[i].position, tower);

                // The point whose distance to the tower is nearest the ring's radius, inside or out,
                // wins.
                if (Mathf.Abs(distance - minesStayRadius) < minDistance)
                {
                    minDistance = Mathf.Abs(distance - minesStayRadius);
                    resultPoint = item.arrayPoints[i].position;
                }
            }

            Vector3 point = new Vector3(resultPoint.x, height, resultPoint.z);

            // Inserting at a random index shuffles the route order.
            int pos = UnityEngine.Random.Range(0, pointsForCalculateCenter.Count);
            pointsForCalculateCenter.Insert(pos, point);

            // Reset so each route picks its own point.
            minDistance = float.MaxValue;
        }

        // Adds copies of random points until there are minPoints; an empty list makes Random.Range
        // return 0 and the index throws.
        pointsForCalculateCenter = this.AddPointsToMinValue(pointsForCalculateCenter, minPoints);

        pointsForCalculateCenter = this.NormalizeDistances(pointsForCalculateCenter, minDistanceBetweenMines);

        return pointsForCalculateCenter;
    }

    private List<Marshut> GetRealMarshruts()
    {
        List<Marshut> realMarsruts = new List<Marshut>();

        foreach (var marshrut in MarshrutMaster.i.arrMarshruts)
        {
            if (marshrut.isReal)
            {
                realMarsruts.Add(marshrut);
            }
        }

        return realMarsruts;
    }

    /// <summary>
    /// Добивает недостающие точки на основе рандома.
    /// </summary> 
    private List<Vector3> AddPointsToMinValue(List<Vector3> sourcePointsList, int minPoints)
    {
        if (minPoints <= sourcePointsList.Count)
        {
            return sourcePointsList;
        }

        Vector3 point = sourcePointsList[UnityEngine.Random.Range(0, sourcePointsList.Count)];
        sourcePointsList.Add(new Vector3(point.x, point.y, point.z));

        return this.AddPointsToMinValue(sourcePointsList, minPoints);
    }

    /// <summary>
    /// Repeats until every pair is at least minDistanceBetweenMines apart, each time pushing a
    /// point a full min distance away from its neighbour; of two points that coincide, the first
    /// is pushed forward.
    /// </summary>
    private List<Vector3> NormalizeDistances(List<Vector3> pointsForNormalize, float minDistanceBetweenMines)
    {
        bool needRecales = true;
        while (needRecales)
        {
            needRecales = false;
            for (int i = 0; i < pointsForNormalize.Count; i++)
            {
                for (int y = 0; y < pointsForNormalize.Count; y++)
                {
                    if (i == y)
                    {
                        continue;
                    }

                    float distanceInAreble = minDistanceBetweenMines - Vector3.Distance(pointsForNormalize[i], pointsForNormalize[y]);

                    if (distanceInAreble > 0)
                    {
                        needRecales = true;

                        Vector3 away = pointsForNormalize[i] - pointsForNormalize[y];
                        pointsForNormalize[i] += Vector3.Normalize(away == Vector3.zero ? Vector3.forward : away) * minDistanceBetweenMines;
                    }
                }
            }
        }

        return pointsForNormalize;
    }
}
