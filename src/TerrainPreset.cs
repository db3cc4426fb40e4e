/*
 * Procedurally fills a level from a list of probe setups, each pairing one probe kind with a
 * weighted spawn count. Spawn first writes world colors and fog onto the shared obstacle material,
 * then draws a fresh subset of main and cosmetic shapes into per-instance lists, then walks
 * probeList in order, picking a handler by probe type and calling it a sampled number of times.
 * Handlers place prefabs at points sampled inside the level generator's spawn bounds, optionally
 * snapped by raycast onto an existing obstacle, or cast rays to destroy what is already there.
 * Object, cosmetic and portal spawns join the generator's obstacles list, which later attachment
 * rays aim at, so probe order shapes the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable()]
public class TerrainPreset : MonoBehaviour
{
    [Header ("Shape Settings:")]
    [Tooltip("How many objects should be spawned.")]
    public Vector2 mainShapeCountRange;
    /// <summary>
    /// Maps a uniform random value to the Lerp factor; e.g. range (2,5) with the curve returning
    /// 0.5 gives 3.5, truncated to 3 shapes, so y is reached only when the curve returns exactly 1.
    /// </summary>
    [Tooltip("Weight curve for the shapeCountRange.")]
    public AnimationCurve mainShapeCountChances;

    [Tooltip("How many objects should be spawned.")]
    public Vector2 cosmeticShapeCountRange;
    [Tooltip("Weight curve for the shapeCountRange.")]
    public AnimationCurve cosmeticShapeCountChances;

    /// <summary>
    /// Main shapes drawn by SetShapeList for the current Spawn; object probes without a custom
    /// library pick from it, so it must be filled before any probe runs.
    /// </summary>
    List<GameObject> currentMainShapes = new List<GameObject>();
    /// <summary>
    /// Cosmetic counterpart of currentMainShapes, read by cosmetic probes without a custom library.
    /// </summary>
    List<GameObject> currentCosmeticShapes = new List<GameObject>();
    
    [Header ("Probes:")]
    [Tooltip("List with all probes that will be spawned. Note that the spawn order is the order of the probes in the list. It is suggested to keep the order like the settings.")]
    [SerializeField] List<ProbeSetup> probeList;

    /// <summary>
    /// Shared handler signature, so Spawn can choose one handler per setup and then call it
    /// repeatedly.
    /// </summary>
    private delegate void GenericProbeAction(MProbe probe);

    public void Spawn()
    {
        // Colors and fog are written once onto the shared obstacle material; object probes later
        // assign this same material to each renderer they spawn, so all main geometry shares these
        // settings.
        Utility.SetTriplanarColors(LevelGenerator.Singleton.obstacleMaterial);
        Utility.SetCustomFog(LevelGenerator.Singleton.obstacleMaterial,WorldManager.currentWorld.FogSettings);

        // Must run before the probe loop, because the object and cosmetic handlers index the lists
        // it fills.
        SetShapeList();

        foreach (ProbeSetup ps in probeList)
        {
            GenericProbeAction triggerFunc;

            switch (ps.probe.type)
            {
                case MProbe.ProbeType.NoSpawn:
                    triggerFunc = ProbeActionNoSpawn;
                    break;
                case MProbe.ProbeType.Object:
                    triggerFunc = ProbeActionObject;
                    break;
                case MProbe.ProbeType.Cosmetic:
                    triggerFunc = ProbeActionCosmetic;
                    break;
                case MProbe.ProbeType.Transformer:
                    triggerFunc = ProbeActionTransformer;
                    break;
                case MProbe.ProbeType.Ereaser:
                    triggerFunc = ProbeActionEreaser;
                    break;
                case MProbe.ProbeType.Portal:
                    triggerFunc = ProbeActionPortal;
                    break;
                case MProbe.ProbeType.Custom:
                    triggerFunc = ProbeActionCustom;
                    break;
                default:
                    triggerFunc = null;
                    break;
            }

            // The count is sampled once per setup: the curve value picks a point between
            // spawnCount.x and .y, truncated toward zero; e.g. (1,4) with the curve returning 0.9
            // gives 3.7, so 3 calls. A result of 0 or less makes no calls.
            for (int i = (int)Mathf.Lerp(ps.spawnCount.x, ps.spawnCount.y, ps.spawnCountChances.Evaluate(Random.value)); i > 0; i--)
            {
                triggerFunc (ps.probe);
            }
        }
    }

    private void ProbeActionNoSpawn(MProbe probe)
    {
    }

    private void ProbeActionObject(MProbe probe)
    {
        // Unlike the cosmetic handler, this spawns even when attachment fails, at the unsnapped
        // point sampled inside the bounds.
        GetPositionFromPositionConstraints(probe.objectSettings.positionConstraints, probe.objectSettings.attachmentConstraints, out Vector3 spawnVector);

        GameObject spawnedObject;
        // Either library is indexed uniformly; an empty list makes Random.Range(0, 0) return 0 and
        // the index then fails, so the library used must be non-empty.
        if (probe.objectSettings.useCustomLibrary)
        {
            spawnedObject = probe.objectSettings.customLibrary[Random.Range(0, probe.objectSettings.customLibrary.Count)];
        }
        else
        {
            spawnedObject = currentMainShapes[Random.Range(0, currentMainShapes.Count)];
        }

        GameObject gameObject = Instantiate(spawnedObject, spawnVector, Quaternion.identity);
        // Setting transform.parent keeps the world position, so the sampled or snapped point is
        // preserved under the level geometry root.
        gameObject.transform.parent = LevelGenerator.Singleton.levelGeometry.transform;
        
        if (probe.objectSettings.undestroyable)
        {
            // Non-safety eraser probes skip colliders with this tag; the safety eraser does not
            // check it.
            gameObject.tag = "Undestroyable";
        }

        // Registering here makes the object a possible target for later attachment raycasts in
        // this Spawn.
        LevelGenerator.Singleton.obstacles.Add(gameObject);

        // Each axis is a Lerp between its range ends, driven by its own curve sample; e.g. xScale
        // (1,3) with the curve returning 0.25 gives 1.5, and scaleFactor 2 below makes it 3.
        float x = Mathf.Lerp(probe.objectSettings.sizeConstraints.xScale.x, probe.objectSettings.sizeConstraints.xScale.y, probe.objectSettings.sizeConstraints.chanceCurves.x.Evaluate(Random.value));
        float y = Mathf.Lerp(probe.objectSettings.sizeConstraints.yScale.x, probe.objectSettings.sizeConstraints.yScale.y, probe.objectSettings.sizeConstraints.chanceCurves.y.Evaluate(Random.value));
        float z = Mathf.Lerp(probe.objectSettings.sizeConstraints.zScale.x, probe.objectSettings.sizeConstraints.zScale.y, probe.objectSettings.sizeConstraints.chanceCurves.z.Evaluate(Random.value));

        gameObject.transform.localScale = new Vector3(x, y, z);
        gameObject.transform.localScale *= probe.objectSettings.sizeConstraints.scaleFactor;
        // The object was spawned with identity rotation, so Rotate with these Euler angles leaves
        // it at exactly the sampled angles.
        gameObject.transform.Rotate(GetEulerRotationFromRotationConstraints(probe.objectSettings.rotationConstraints));

        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
        // The prefab root needs a MeshRenderer here; sharedMaterial makes it use the single
        // obstacle material prepared at the start of Spawn.
        mr.sharedMaterial = LevelGenerator.Singleton.obstacleMaterial;
    }

    private void ProbeActionCosmetic(MProbe probe)
    {
        bool hit = GetPositionFromPositionConstraints(probe.cosmeticSettings.positionConstraints, probe.cosmeticSettings.attachmentConstraints, out Vector3 spawnVector);

        // Cosmetic props are dropped when attachment fails, which includes every non-floaty
        // cosmetic probe that runs while no obstacles exist yet.
        if (!hit)
        {
            return;
        }

        GameObject spawnedObject;
        if (probe.cosmeticSettings.useCustomLibrary)
        {
            spawnedObject = probe.cosmeticSettings.customLibrary[Random.Range(0, probe.cosmeticSettings.customLibrary.Count)];
        }
        else
        {
            spawnedObject = currentCosmeticShapes[Random.Range(0, currentCosmeticShapes.Count)];
        }

        GameObject gameObject = Instantiate(spawnedObject, spawnVector, Quaternion.identity);
        gameObject.transform.parent = LevelGenerator.Singleton.levelGeometry.transform;
        LevelGenerator.Singleton.obstacles.Add(gameObject);

        float x = Mathf.Lerp(probe.cosmeticSettings.sizeConstraints.xScale.x, probe.cosmeticSettings.sizeConstraints.xScale.y, probe.cosmeticSettings.sizeConstraints.chanceCurves.x.Evaluate(Random.value));
        float y = Mathf.Lerp(probe.cosmeticSettings.sizeConstraints.yScale.x, probe.cosmeticSettings.sizeConstraints.yScale.y, probe.cosmeticSettings.sizeConstraints.chanceCurves.y.Evaluate(Random.value));
        float z = Mathf.Lerp(probe.cosmeticSettings.sizeConstraints.zScale.x, probe.cosmeticSettings.sizeConstraints.zScale.y, probe.cosmeticSettings.sizeConstraints.chanceCurves.z.Evaluate(Random.value));

        gameObject.transform.localScale = new Vector3(x, y, z);
        gameObject.transform.localScale *= probe.cosmeticSettings.sizeConstraints.scaleFactor;
        gameObject.transform.Rotate(GetEulerRotationFromRotationConstraints(probe.cosmeticSettings.rotationConstraints));

        // Reading .material gives each child renderer its own material instance, so colors and fog
        // are set per prop instead of on a shared material.
        MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            Utility.SetTriplanarColors(mr.material);
            Utility.SetCustomFog(mr.material,WorldManager.currentWorld.FogSettings);
        }

    }

    private void ProbeActionTransformer(MProbe probe)
    {

    }

    /// <summary>
    /// Has two modes: the safety mode casts five fixed rays from the player spawn transform, and
    /// the other mode casts one ray from a sampled point inside the bounds.
    /// </summary>
    private void ProbeActionEreaser(MProbe probe)
    {
        Vector3 spawnVector;

        if (probe.ereaserSettings.isSafetyEraser)
        {
            Transform spawnTransform = LocalGameManager.Singleton.playerSpawnPosition;
            // Per the tooltip, a length of 0 means unlimited rays.
            float length = probe.ereaserSettings.length == 0 ? Mathf.Infinity : probe.ereaserSettings.length;
            // In safety mode, an object is destroyed only if its collider's GameObject has a
            // MeshRenderer and the collider is not tagged Player; the Undestroyable tag is not
            // checked.
            RaycastHit[] hitscan = Physics.RaycastAll(spawnTransform.position, spawnTransform.forward, length);

            foreach (RaycastHit hit in hitscan)
            {
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                {
                    // Destroy takes effect at the end of the frame, so this collider can still be
                    // hit by later attachment rays in the same Spawn; the Destroyed tag lets
                    // GetPositionFromPositionConstraints reject such hits.
                    hit.collider.gameObject.tag = "Destroyed";
                    Destroy(hit.collider.gameObject);
                }
            }

            // Straight down from the spawn point, clearing the ground under the player.
            RaycastHit[] hitscan2 = Physics.RaycastAll(spawnTransform.position, Vector3.down, length);
            foreach (RaycastHit hit in hitscan2)
            {
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                {
                    hit.collider.gameObject.tag = "Destroyed";
                    Destroy(hit.collider.gameObject);
                }
            }

            // Down plus forward, normalized: with a horizontal forward this points 45 degrees
            // below forward.
            RaycastHit[] hitscan3 = Physics.RaycastAll(spawnTransform.position, (Vector3.down + spawnTransform.forward).normalized, length);
            foreach (RaycastHit hit in hitscan3)
            {
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                {
                    hit.collider.gameObject.tag = "Destroyed";
                    Destroy(hit.collider.gameObject);
                }
            }

            // Up plus forward, normalized: 45 degrees above a horizontal forward.
            RaycastHit[] hitscan4 = Physics.RaycastAll(spawnTransform.position, (Vector3.up + spawnTransform.forward).normalized, length);
            foreach (RaycastHit hit in hitscan4)
            {
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                {
                    hit.collider.gameObject.tag = "Destroyed";
                    Destroy(hit.collider.gameObject);
                }
            }

            // Adding (0, 0.5, 0) to a horizontal unit forward and normalizing tilts the ray about
            // 26.6 degrees upward, between the forward and 45-degree rays.
            RaycastHit[] hitscan5 = Physics.RaycastAll(spawnTransform.position, (new Vector3(0f,0.5f,0f) + spawnTransform.forward).normalized, length);
            foreach (RaycastHit hit in hitscan5)
            {
                if (hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null && hit.collider.tag != "Player")
                {
                    hit.collider.gameObject.tag = "Destroyed";
                    Destroy(hit.collider.gameObject);
                }
            }
        }
        else
        {
            // Uses the overload without attachment, so the ray starts at the raw sampled point,
            // which stays inside the spawn bounds.
            spawnVector = GetPositionFromPositionConstraints(probe.ereaserSettings.positionConstraints);
    
            Vector3 rayDirection;
            if (probe.ereaserSettings.lockRayDirection)
            {
                rayDirection = probe.ereaserSettings.rayDirection;
            }
            else
            {
                // Each component is drawn from [-1, 1] and the vector is then normalized to a unit
                // direction.
                rayDirection = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
            }
    
            RaycastHit[] hitscan;
            // A length of zero uses the overload without maxDistance, which casts an unlimited
            // ray.
            if (probe.ereaserSettings.length == 0)
            {
                hitscan = Physics.RaycastAll(spawnVector, rayDirection);
            }
            else
            {
                hitscan = Physics.RaycastAll(spawnVector, rayDirection, probe.ereaserSettings.length);
            }
    
            // A cap of zero means every non-Undestroyable hit is erased.
            if (probe.ereaserSettings.maxObjectsToErease == 0)
            {
                foreach (RaycastHit hit in hitscan)
                {
                    if (hit.collider != null && hit.collider.tag != "Undestroyable")
                    {
                        hit.collider.gameObject.tag = "Destroyed";
                        Destroy(hit.collider.gameObject);
                    }
                }
            }
            else
            {
                int counter = 0;
                foreach (RaycastHit hit in hitscan)
                {
                    // RaycastAll does not return hits sorted by distance, so the capped entries
                    // are the first qualifying ones in array order; e.g. a cap of 2 with five hits
                    // erases two, and the loop runs on without erasing more.
                    if (hit.collider != null && hit.collider.tag != "Undestroyable" && counter < probe.ereaserSettings.maxObjectsToErease)
                    {
                        hit.collider.gameObject.tag = "Destroyed";
                        Destroy(hit.collider.gameObject);
                        counter++;
                    }
                }
            }
        }   
    }

    private void ProbeActionPortal(MProbe probe)
    {
        // The portal spawns even when attachment fails, at the unsnapped sampled point.
        GetPositionFromPositionConstraints(probe.portalSettings.positionConstraints, probe.portalSettings.attachmentConstraints, out Vector3 spawnVector);

        GameObject gameObject = Instantiate(LevelGenerator.Singleton.portalPrefab, spawnVector, Quaternion.identity);
        gameObject.transform.parent = LevelGenerator.Singleton.levelGeometry.transform;

        LevelGenerator.Singleton.obstacles.Add(gameObject);

        // Fog goes onto a per-instance material of the root renderer, if the portal prefab has
        // one.
        if (gameObject.GetComponent<MeshRenderer>() != null)
        {
            MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
            Utility.SetCustomFog(mr.material,WorldManager.currentWorld.FogSettings);
        }

        // Fog is also written onto the shared portal material, once per portal spawned.
        Utility.SetCustomFog(LevelGenerator.Singleton.portalMaterial,WorldManager.currentWorld.FogSettings);

    }

    private void ProbeActionCustom(MProbe probe)
    {
        // Spawned at the prefab's own position and rotation, with no parent and no obstacles
        // entry, so attachment rays never aim at it.
        Instantiate(probe.customSettings.customObject);
    }

    /// <summary>
    /// Draws without replacement: each pick is removed from a copy, so the generator's libraries
    /// stay untouched and no entry repeats; e.g. a library of 5 with a count of 3 yields 3 distinct
    /// prefabs. Remove deletes only the first equal entry, so a prefab listed twice can be drawn
    /// twice.
    /// </summary>
    private void SetShapeList()
    {
        int numberOfMainShapesToSpawn = (int) Mathf.Lerp(mainShapeCountRange.x, mainShapeCountRange.y, mainShapeCountChances.Evaluate(Random.value));
        int numberOfCosmeticShapesToSpawn = (int) Mathf.Lerp(cosmeticShapeCountRange.x, cosmeticShapeCountRange.y, cosmeticShapeCountChances.Evaluate(Random.value));

        // Clearing keeps repeated Spawn calls from piling up shapes from earlier draws.
        currentMainShapes.Clear();
        currentCosmeticShapes.Clear();

        List<GameObject> drawingList = new List<GameObject>(LevelGenerator.Singleton.mainShapeLibrary);
        for (int i = 0; i < numberOfMainShapesToSpawn; i++)
        {
            GameObject pickedObject = drawingList[Random.Range(0, drawingList.Count)];
            currentMainShapes.Add(pickedObject);
            drawingList.Remove(pickedObject);
        }

        drawingList = new List<GameObject>(LevelGenerator.Singleton.cosmeticShapeLibrary);
        for (int i = 0; i < numberOfCosmeticShapesToSpawn; i++)
        {
            GameObject pickedObject = drawingList[Random.Range(0, drawingList.Count)];
            currentCosmeticShapes.Add(pickedObject);
            drawingList.Remove(pickedObject);
        }

    }

    /// <summary>
    /// Samples normalized coordinates, maps them into MinSpawnBounds..MaxSpawnBounds, and for
    /// non-floaty probes snaps the point onto the first collider along a ray. Returns true only for
    /// floaty points or successful snaps; on false, position still holds the unsnapped point.
    /// </summary>
    private bool GetPositionFromPositionConstraints(MProbe.PositionConstraints positionConstraints, MProbe.AttachmentConstraints attachmentConstraints, out Vector3 position)
    {
        float x,y,z;

        // With the coupled sampling, x or z is picked as primary from its curve, the other is
        // capped at the primary, and y is capped at shape evaluated at the primary; e.g. x 0.6,
        // shape(0.6) 0.8, y curve 0.5 gives y 0.4, z curve 0.5 gives z 0.3.
        if (!positionConstraints.useNewPositionCalculation)
        {
            if (Random.value < 0.5f)
            {
                x = positionConstraints.chanceX.Evaluate(Random.value);
                y = Mathf.Lerp(0f, positionConstraints.shape.Evaluate(x), positionConstraints.chanceY.Evaluate(Random.value));
                z = Mathf.Lerp(0f, x, positionConstraints.chanceZ.Evaluate(Random.value));
            }
            else
            {
                z = positionConstraints.chanceZ.Evaluate(Random.value);
                y = Mathf.Lerp(0f, positionConstraints.shape.Evaluate(z), positionConstraints.chanceY.Evaluate(Random.value));
                x = Mathf.Lerp(0f, z, positionConstraints.chanceX.Evaluate(Random.value));
            }
    
            // Halving, then adding to or subtracting from 0.5 mirrors the offset around the
            // center: x 0.6 becomes 0.3 and then 0.8 or 0.2. y is not centered, so it rises from
            // the lower bound.
            x /= 2f;
            z /= 2f;
    
            if (Random.value < 0.5)
            {
                x = 0.5f + x;
            }
            else
            {
                x = 0.5f - x;
            }
    
            if (Random.value < 0.5)
            {
                z = 0.5f + z;
            }
            else
            {
                z = 0.5f - z;
            }
        }
        else
        {
            // Axes are independent and clamped to [0, 1] with no mirroring, so each curve value
            // sets the position directly; e.g. a chanceX curve returning 0 pins x to the lower
            // bound.
            x = Mathf.Clamp01(positionConstraints.chanceX.Evaluate(Random.value));
            y = Mathf.Clamp01(positionConstraints.chanceY.Evaluate(Random.value));
            z = Mathf.Clamp01(positionConstraints.chanceZ.Evaluate(Random.value));
        }

        float xPosition, yPosition, zPosition;
        // Mathf.Lerp clamps its factor to [0, 1], so even coupled-mode values outside that range
        // land on the bounds.
        xPosition = Mathf.Lerp(LevelGenerator.Singleton.MinSpawnBounds.x, LevelGenerator.Singleton.MaxSpawnBounds.x, x);
        yPosition = Mathf.Lerp(LevelGenerator.Singleton.MinSpawnBounds.y, LevelGenerator.Singleton.MaxSpawnBounds.y, y);
        zPosition = Mathf.Lerp(LevelGenerator.Singleton.MinSpawnBounds.z, LevelGenerator.Singleton.MaxSpawnBounds.z, z);

        Vector3 spawnVector = new Vector3(xPosition, yPosition, zPosition);

        if (!attachmentConstraints.floaty)
        {
            // With no registered obstacles there is nothing to aim at, so a non-floaty placement
            // fails.
            if (LevelGenerator.Singleton.obstacles.Count > 0)
            {
                Vector3 rayDirection;
                if (attachmentConstraints.lockSpawnDirection)
                {
                    rayDirection = attachmentConstraints.lockedSpawnDirection;
                }
                else
                {
                    // Aims from the sampled point toward the pivot of a randomly chosen registered
                    // obstacle.
                    rayDirection = (LevelGenerator.Singleton.obstacles[Random.Range(0, LevelGenerator.Singleton.obstacles.Count)].transform.position - spawnVector).normalized;
                }

                // An unlimited ray; the first hit counts only if it is not tagged Destroyed, and
                // the point snaps to the hit surface, so the spawned pivot sits on that surface.
                if (Physics.Raycast(spawnVector, rayDirection, out RaycastHit hit) && hit.collider.gameObject.tag != "Destroyed")
                {
                    spawnVector = hit.point;
                }
                else
                {
                    position = spawnVector;
                    return false;
                }
            }
            else
            {
                position = spawnVector;
                return false;
            }
        }

        position = spawnVector;

        return true;
    }

    /// <summary>
    /// Same sampling and bounds mapping as the overload above, without the attachment step, so the
    /// result always lies inside the spawn bounds; erasers use it as the ray origin.
    /// </summary>
    private Vector3 GetPositionFromPositionConstraints(MProbe.PositionConstraints positionConstraints)
    {
        float x,y,z;

        if (!positionConstraints.useNewPositionCalculation)
        {
            if (Random.value < 0.5f)
            {
                x = positionConstraints.chanceX.Evaluate(Random.value);
                y = Mathf.Lerp(0f, positionConstraints.shape.Evaluate(x), positionConstraints.chanceY.Evaluate(Random.value));
                z = Mathf.Lerp(0f, x, positionConstraints.chanceZ.Evaluate(Random.value));
            }
            else
            {
                z = positionConstraints.chanceZ.Evaluate(Random.value);
                y = Mathf.Lerp(0f, positionConstraints.shape.Evaluate(z), positionConstraints.chanceY.Evaluate(Random.value));
                x = Mathf.Lerp(0f, z, positionConstraints.chanceX.Evaluate(Random.value));
            }
    
            x /= 2f;
            z /= 2f;
    
            if (Random.value < 0.5)
            {
                x = 0.5f + x;
            }
            else
            {
                x = 0.5f - x;
            }
    
            if (Random.value < 0.5)
            {
                z = 0.5f + z;
            }
            else
            {
                z = 0.5f - z;
            }
        }
        else
        {
            x = Mathf.Clamp01(positionConstraints.chanceX.Evaluate(Random.value));
            y = Mathf.Clamp01(positionConstraints.chanceY.Evaluate(Random.value));
            z = Mathf.Clamp01(positionConstraints.chanceZ.Evaluate(Random.value));
        }

        float xPosition, yPosition, zPosition;
        xPosition = Mathf.Lerp(LevelGenerator.Singleton.MinSpawnBounds.x, LevelGenerator.Singleton.MaxSpawnBounds.x, x);
        yPosition = Mathf.Lerp(LevelGenerator.Singleton.MinSpawnBounds.y, LevelGenerator.Singleton.MaxSpawnBounds.y, y);
        zPosition = Mathf.Lerp(LevelGenerator.Singleton.MinSpawnBounds.z, LevelGenerator.Singleton.MaxSpawnBounds.z, z);

        Vector3 spawnVector = new Vector3(xPosition, yPosition, zPosition);

        return spawnVector;
    }

    /// <summary>
    /// Returns Euler angles, all zero when rotationAxis.c is true; disabled axes stay at 0 in both
    /// modes.
    /// </summary>
    private Vector3 GetEulerRotationFromRotationConstraints(MProbe.RotationConstraints rotationConstraints)
    {
        Vector3 outputRotation = Vector3.zero;

        if (!rotationConstraints.rotationAxis.c)
        {
            if (!rotationConstraints.steppedRotation)
            {
                // Continuous mode: Lerp between an axis's limit ends by its curve sample; e.g.
                // limits (0, 90) with the curve returning 0.5 give 45.
                float x = rotationConstraints.rotationAxis.x ? Mathf.Lerp(rotationConstraints.rotationLimits.x.x, rotationConstraints.rotationLimits.x.y, rotationConstraints.rotationChances.x.Evaluate(Random.value)) : 0f;
                float y = rotationConstraints.rotationAxis.y ? Mathf.Lerp(rotationConstraints.rotationLimits.y.x, rotationConstraints.rotationLimits.y.y, rotationConstraints.rotationChances.y.Evaluate(Random.value)) : 0f;
                float z = rotationConstraints.rotationAxis.z ? Mathf.Lerp(rotationConstraints.rotationLimits.z.x, rotationConstraints.rotationLimits.z.y, rotationConstraints.rotationChances.z.Evaluate(Random.value)) : 0f;

                outputRotation = new Vector3(x,y,z);
            }
            else
            {
                // Stepped mode uses only the width of each limit pair, truncated to int; angles
                // are whole multiples of step counted from 0, and step must be nonzero or the
                // integer division throws.
                int xPosiitionCount = (int)Mathf.Abs(rotationConstraints.rotationLimits.x.x - rotationConstraints.rotationLimits.x.y);
                int yPosiitionCount = (int)Mathf.Abs(rotationConstraints.rotationLimits.y.x - rotationConstraints.rotationLimits.y.y);
                int zPosiitionCount = (int)Mathf.Abs(rotationConstraints.rotationLimits.z.x - rotationConstraints.rotationLimits.z.y);

                int maxXPositionSteps = xPosiitionCount / rotationConstraints.step;
                int maxYPositionSteps = yPosiitionCount / rotationConstraints.step;
                int maxZPositionSteps = zPosiitionCount / rotationConstraints.step;

                // Random.Range with ints excludes its maximum, hence the +1; e.g. width 90 and
                // step 30 give 3 steps, an index in 0..3 and angles 0, 30, 60 or 90.
                int x = rotationConstraints.rotationAxis.x ? rotationConstraints.step * Random.Range(0, maxXPositionSteps + 1) : 0;
                int y = rotationConstraints.rotationAxis.y ? rotationConstraints.step * Random.Range(0, maxYPositionSteps + 1) : 0;
                int z = rotationConstraints.rotationAxis.z ? rotationConstraints.step * Random.Range(0, maxZPositionSteps + 1) : 0;

                outputRotation = new Vector3(x, y, z);
            }
        }

        return outputRotation;
    }

    /// <summary>
    /// One probeList entry: which probe to run and the weighted range of how many times Spawn calls
    /// its handler.
    /// </summary>
    [Serializable()]
    public struct ProbeSetup
    {
        [Tooltip("Enter a descriptive name for your probe setting. For inspector and debug only.")]
        public string probeName;

        [Header("Probe Settings:")]
        [Tooltip("Which probe will be spawned.")]
        public MProbe probe;

        [Header("Spawn Count:")]
        [Tooltip("How many probes will be spawned of that type.")]
        public Vector2 spawnCount;
        [Tooltip("How likely is which spawnCount.")]
        public AnimationCurve spawnCountChances;
    }

    /// <summary>
    /// Carries a settings block for every probe type; Spawn reads type to choose the handler, which
    /// then reads only its own block.
    /// </summary>
    [Serializable()]
    public struct MProbe
    {
        [Header("Probe Setup:")]
        [Tooltip("Defines the type of the probe. Each probe will only use the settings and functions belonging to it's type.")]
        public ProbeType type;


        [Header("No Spawn Probe")]
        [Tooltip("NoSpawn probes block out zones, where no other level geometry can be spawned.")]
        public NoSpawnSettings noSpawnSettings;


        [Header("Object Probe")]
        [Tooltip("Object probes are used to spawn the main level geometry.")]
        public ObjectSettings objectSettings;


        [Header("Cosmetic Probe")]
        [Tooltip("Cosmetic probes are used to spawn (small) props that don't belong to the the level geometry directly, such as trees or moai statues.")]
        public CosmeticSettings cosmeticSettings;


        [Header("Transformer Probe")]
        [Tooltip("Transformer probes are used to modify existing level geometry in ways like stretching or scaling.")]
        public TransformerSettings transformerSettings;


        [Header("Ereaser Probe")]
        [Tooltip("Ereaser probes cast rays in certain directions and delete hit geometry.")]
        public EreaserSettings ereaserSettings;


        [Header("Portal Probe")]
        [Tooltip("Portal probes are used to spawn portals.")]
        public PortalSettings portalSettings;


        [Header("Custom Probe")]
        [Tooltip("Custom probes will just spawn any given game object. Should be used for cases that are not covered by the standard probes.")]
        public CustomSettings customSettings;

        [HideInInspector] public List<GameObject> currentShapes;

        /// <summary>
        /// Stored by Unity as integers, so reordering these values changes which type existing
        /// serialized setups resolve to.
        /// </summary>
        public enum ProbeType {NoSpawn, Object, Cosmetic, Transformer, Ereaser, Portal, Custom}

        [Serializable()]
        public struct NoSpawnSettings
        {
        }

        [Serializable()]
        public struct ObjectSettings
        {
            [Tooltip("Wether or not the spawned object should be destroyable by ereaser probes.")]
            public bool undestroyable;
            
            [Tooltip("Should the custom library be used.")]
            public bool useCustomLibrary;
            [Tooltip("Constraints for the attachment behavior of the probe.")]
            public AttachmentConstraints attachmentConstraints;
            [Tooltip("Constraints for the spawned objects size.")]
            public SizeConstraints sizeConstraints;
            [Tooltip("Constraints for the probe spawn position.")]
            public PositionConstraints positionConstraints;
            [Tooltip("Constranints for the rotation of the obstacle spawned by the probe.")]
            public RotationConstraints rotationConstraints;

            [Tooltip("Library with custom objects that override the default library when useCustomLibrary is checked.")]
            public List<GameObject> customLibrary;
        }

        [Serializable()]
        public struct CosmeticSettings
        {
            [Tooltip("Should the custom library be used.")]
            public bool useCustomLibrary;
            [Tooltip("Constraints for the attachment behavior of the probe.")]
            public AttachmentConstraints attachmentConstraints;
            [Tooltip("Constraints for the spawned objects size.")]
            public SizeConstraints sizeConstraints;
            [Tooltip("Constraints for the probe spawn position.")]
            public PositionConstraints positionConstraints;
            [Tooltip("Constranints for the rotation of the obstacle spawned by the probe.")]
            public RotationConstraints rotationConstraints;

            [Tooltip("Library with custom objects that override the default library when useCustomLibrary is checked.")]
            public List<GameObject> customLibrary;

        }

        [Serializable()]
        public struct TransformerSettings
        {
        }

        [Serializable()]
        public struct EreaserSettings
        {
            [Tooltip("Check this bool if this is an eraser that clears the position in front of the player.")]
            public bool isSafetyEraser;

            [Tooltip("Initial position of the ereaser ray.")]
            public PositionConstraints positionConstraints;
            /// <summary>
            /// Also limits the five safety-eraser rays.
            /// </summary>
            [Tooltip("Length of the casted ray. Zero equals infinty.")]
            public float length;
            /// <summary>
            /// Applies only to the non-safety mode; safety rays erase every qualifying hit.
            /// </summary>
            [Tooltip("Maximum number of objects that will be ereased. Zero equals infinty.")]
            public int maxObjectsToErease;
            [Tooltip("Wether or not the ray direction should be locked.")]
            public bool lockRayDirection;
            [Tooltip("The locked ray direction.")]
            public Vector3 rayDirection;
        }

        [Serializable()]
        public struct PortalSettings
        {
            [Tooltip("Constraints for the attachment behavior of the probe.")]
            public AttachmentConstraints attachmentConstraints;
            [Tooltip("Constraints for the probe spawn position.")]
            public PositionConstraints positionConstraints;
        }

        [Serializable()]
        public struct CustomSettings
        {
            [Tooltip("The object that the probe should spawn.")]
            public GameObject customObject;
        }

        [Serializable()]
        public struct AttachmentConstraints
        {
            [Tooltip("Wether the object spawns floaty or attached to other objects.")]
            public bool floaty;
            [Tooltip("Wether the locked direction or a random direction should be used.")]
            public bool lockSpawnDirection;
            /// <summary>
            /// Used as the raycast direction when lockSpawnDirection is true.
            /// </summary>
            [Tooltip("The direction used if lockSpawnDirection is true.")]
            public Vector3 lockedSpawnDirection;
        }

        /// <summary>
        /// Each Vector2 holds an axis's Lerp ends, chanceCurves supplies the per-axis factor, and
        /// scaleFactor multiplies all three axes afterwards.
        /// </summary>
        [Serializable()]
        public struct SizeConstraints
        {
            public Vector2 xScale;
            public Vector2 yScale;
            public Vector2 zScale;
            public Utility.Curve3 chanceCurves;
            public float scaleFactor;
        }

        [Serializable()]
        public struct PositionConstraints
        {
            [Tooltip("The Curve represents the range in that probes can be spawned.")]
            public AnimationCurve shape;
            [Tooltip("Probability for the positions inside the x range.")]
            public AnimationCurve chanceX;
            [Tooltip("Probability for the positions inside the y range.")]
            public AnimationCurve chanceY;
            [Tooltip("Probability for the positions inside the z range.")]
            public AnimationCurve chanceZ;

            /// <summary>
            /// False selects the coupled, center-mirrored sampling; true samples each axis
            /// independently from its own curve, clamped to [0, 1].
            /// </summary>
            [Tooltip("This bool makes sure our old prefabs don't get destroyed by a bugfixin TerrainPreset. This Bugfix makes it possible for new prefabs to position objectsonly in the front, or back, left or right, top or bottom of size constraints. Search for!!! in TerrainPreset.cs to find the place where this was changed.")]
            public bool useNewPositionCalculation;
        }

        [Serializable()]
        public struct RotationConstraints
        {
            [Tooltip("Should the rotation be stepped?")]
            public bool steppedRotation;
            /// <summary>
            /// Must be nonzero when steppedRotation is true, because it divides each limit width.
            /// </summary>
            [Tooltip("Rotation step used when steppedRotation is true.")]
            public int step;
            [Tooltip("Around which axis should the object be rotated.")]
            public Utility.Bool4 rotationAxis;
            [Tooltip("ProbabilityCurves")]
            public Utility.Curve4 rotationChances;
            /// <summary>
            /// Each axis entry holds two angle ends; continuous mode interpolates between them,
            /// while stepped mode uses only their distance.
            /// </summary>
            [Tooltip("In what limits should the object be rotated.")]
            public Utility.Range4 rotationLimits;
            [Tooltip("Optional custom axis.")]
            public Vector3 customAxis;
        }
    }
}
