using System;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.UI.Helpers;
using UnityEngine;

/// <summary>
/// This virtual class is used as basic class for every UI class for mission hud.
/// </summary>
public abstract class BaseUI : UISubSystem
{
    /// <summary>
    /// Both cached values start at 0, so the first frame with a non-zero camera size runs
    /// FixLayout.
    /// </summary>
    private float m_lastAspect;
    private float m_lastOrthographicSize;

    /// <summary>
    /// Method called to properly set positions,sizes and others specific characteristics.
    /// </summary>
    protected abstract void FixLayout();

    public override void UpdateFrame(float _deltaTime)
    {
        UpdateTransformations();
    }

    /// <summary>
    /// This function updates the new layout of UI 
    /// and the positions and sizes of all HUD elements after aspect ratio change
    /// </summary>
    protected void UpdateTransformations()
    {
        //If it's same orthographic size and same aspect ratio then do nothing.
        if (Math.Abs(UICamera.orthographicSize - m_lastOrthographicSize) < float.Epsilon
            && Math.Abs(UICamera.aspect - m_lastAspect) < float.Epsilon)
        {
            return;
        }

        // The new values are stored before FixLayout, so the layout only reruns on the next change
        // of size or aspect.
        m_lastOrthographicSize = UICamera.orthographicSize;
        m_lastAspect = UICamera.aspect;
        FixLayout();
    }

    /// <summary>
    /// This method allows to fix the layout for a given sprite.
    /// </summary>
    /// <param name="_buttonDefinition">The sprite we want to fix</param>
    protected void FixSpriteLayout(Assets.Scripts.UI.Ingame.ISpriteControlDefinition _buttonDefinition)
    {
        FixSpriteLayout(_buttonDefinition, BorderOffset);
    }

    /// <summary>
    /// This method allows to fix the layout for a given sprite.
    /// </summary>
    /// <param name="_buttonDefinition">The sprite we want to fix</param>
    /// <param name="_borderOffset">The offset in regards to screen border</param>
    protected void FixSpriteLayout(Assets.Scripts.UI.Ingame.ISpriteControlDefinition _buttonDefinition, Vector2 _borderOffset)
    {
        float pixelWidth;
        Vector2 newPosition = ComputePosition(_buttonDefinition, ScreenAnchor, _borderOffset, out pixelWidth);
        SpriteUtils.TransformPixelExact(_buttonDefinition, newPosition, pixelWidth, UICamera);
    }

    /// <summary>
    /// Computes the position that should be used for the given button.
    /// </summary>
    /// <param name="_buttonDefinition">Button to compute its position</param>
    /// <param name="_screenAnchor">Screen anchor to use depending on resolution</param>
    /// <param name="_borderOffset">Pixel values to apply on position</param>
    /// <param name="_pixelWidth">The width in pic(0..1) that a normalized width would take</param>
    /// <returns>Position which should be used for the given control</returns>
    private Vector2 ComputePosition(Assets.Scripts.UI.Ingame.ISpriteControlDefinition _buttonDefinition, ScreenAnchor _screenAnchor, Vector2 _borderOffset, out float _pixelWidth )
    {
        // A missing definition gives the origin and a pixel width of 1.
        if (_buttonDefinition == null)
        {
            _pixelWidth = 1.0f;
            return Vector2.zero;
        }

        Assets.Scripts.UI.Ingame.ISpriteControlBehaviour spriteBehaviour = _buttonDefinition.SpriteBehaviour;
        float spriteWidth = spriteBehaviour.ScreenWidth;
        // Positions are normalised so the screen is 1 wide and 1/aspect high. Height comes from
        // width times the sprite's Aspect.
        float spriteHeight = spriteWidth * spriteBehaviour.Aspect;

        _pixelWidth = SpriteUtils.ComputePixelWidth(spriteWidth, UICamera);

        float newX = 0.0f;
        float newY = 0.0f;
        float aspectRatio = UICamera.aspect;

        //Compute horizontal position
        float borderXOffset = _borderOffset.x * 1.0f;
        
        // Right wins over Middle, and with neither flag the sprite sits on the left. Vertically,
        // Top wins over Center, and otherwise it sits at the bottom.
        if (ScreenAnchorUtils.HasFlag(_screenAnchor, Direction.Right))
        {
            // Example: width 0.2 and offset 0.05 give x = 0.75.
            newX = 1.0f - spriteWidth * 1.0f - borderXOffset;
        }
        else if (ScreenAnchorUtils.HasFlag(_screenAnchor, Direction.Middle))
        {
            // Example: width 0.2 and offset 0.05 give x = (1 - 0.2 + 0.05) / 2 = 0.425.
            newX = (1.0f - spriteWidth * 1.0f + borderXOffset) / 2.0f;
        }
        else //horizontalAlignment == WidgetHorizontalAlignment.Left
        {
            newX = borderXOffset;
        }

        // Compute vertical position
        float borderYOffset = _borderOffset.y * 1.0f;

        if (ScreenAnchorUtils.HasFlag(_screenAnchor, Direction.Top))
        {
            // Example: aspect 1.6, height 0.1 and offset 0.05 give y = 0.625 - 0.1 - 0.05 = 0.475.
            newY = 1.0f / aspectRatio - spriteHeight * 1.0f - borderYOffset;
        }
        else if (ScreenAnchorUtils.HasFlag(_screenAnchor, Direction.Center))
        {
            newY = (1.0f / aspectRatio - spriteHeight * 1.0f - borderYOffset) / 2.0f;
        }
        else
        {
            newY = borderYOffset;
        }

        return new Vector2(newX, newY);
    }
}
