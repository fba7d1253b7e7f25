/*
 * Owns the graphics device manager, content manager, camera and sprite batch, and keeps separate
 * lists of world models, camera-fixed models, sprites, texts and bullet lines that other code
 * fills through the Add methods. Each Draw method walks one list, skips entries whose IsActive is
 * false, and renders the rest with view and projection matrices rebuilt from the camera on every
 * call. InitializeSpriteBatch and InitializeBulletRayEffect need the graphics device, so they must
 * run once it exists and before DrawSprites, DrawText or DrawBulletRays. Sprite and text drawing
 * finish through EndSpriteBatch, which restores the device states that the 3D draws rely on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Shooting_Range
{
   internal class GraphicsManager
   {
      //  Members
      private GraphicsDeviceManager m_Graphics;
      private ContentManager m_Content;
      private SpriteBatch m_SpriteBatch;
      private Camera m_Camera;
      private List<Object> m_WorldObjectList;
      private List<Object> m_ViewObjectList;
      private List<Sprite> m_SpriteList;
      private List<Text> m_TextList;
      private List<BulletRay> m_BulletRayList;
      /// <summary>
      /// Shared by all bullet lines; null until InitializeBulletRayEffect runs.
      /// </summary>
      private BasicEffect m_BulletRayEffect;


      //  Constructor
      public GraphicsManager( Game1 game )
      {
         m_Graphics        = new GraphicsDeviceManager( game );
         // The back buffer size is only a preference; it takes effect when the device is created
         // or changes are applied.
         m_Graphics.PreferredBackBufferWidth  = 800;
         m_Graphics.PreferredBackBufferHeight = 600;
         m_Content         = new ContentManager( game.Services );
         m_WorldObjectList = new List<Object>();
         m_ViewObjectList  = new List<Object>();
         m_SpriteList      = new List<Sprite>();
         m_TextList        = new List<Text>();
         m_BulletRayList   = new List<BulletRay>();
         m_Camera          = new Camera();
      }


      //  Methods
      public void InitializeSpriteBatch()
      {
         // m_Graphics.GraphicsDevice is null until the device has been created, so this must be
         // called after that point.
         m_SpriteBatch = new SpriteBatch(m_Graphics.GraphicsDevice);
      }

      public void InitializeBulletRayEffect()
      {
         m_BulletRayEffect = new BasicEffect( m_Graphics.GraphicsDevice );
         m_BulletRayEffect.World = Matrix.Identity;
         // Non-premultiplied blending lets the effect's Alpha fade the lines; EndSpriteBatch sets
         // the same state again after each 2D batch.
         m_Graphics.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
      }


      public void AddWorldObject( Object obj )
      {
         m_WorldObjectList.Add(obj);
         // Re-sorts on every add using the element type's own comparison, so DrawWorldObjects
         // draws in that order; List.Sort throws if the elements are not comparable.
         m_WorldObjectList.Sort();
      }


      public void AddViewObject( Object obj )
      {
         m_ViewObjectList.Add(obj);
      }


      public void AddSprite( Sprite sprite )
      {
         m_SpriteList.Add(sprite);
      }


      public void AddText( Text text )
      {
         m_TextList.Add(text);
      }


      public void AddBulletRay( BulletRay bulletRay )
      {
         m_BulletRayList.Add(bulletRay);
      }


      public void DrawWorldObjects()
      {
         // compute camera matrices
         Matrix view = Matrix.CreateLookAt( m_Camera.WorldPosition, m_Camera.LookAtPosition, m_Camera.Up );
         // Rebuilt on each call, so camera changes made since the last frame apply at once.
         Matrix projection = Matrix.CreatePerspectiveFieldOfView( m_Camera.FOV, m_Camera.AspectRatio, m_Camera.NearPlane, m_Camera.FarPlane );

         // write each active object
         for ( int objIndex = 0; objIndex < m_WorldObjectList.Count; objIndex++ )
         {
            // object is disabled
            if ( !(m_WorldObjectList[objIndex].IsActive) )
            {
               continue;
            }

            Model model = m_WorldObjectList[objIndex].ModelData;

            // compute object matrices
            Matrix[] transforms = new Matrix[model.Bones.Count];
            // Gives each bone's transform relative to the model root, indexed by bone index, so
            // each mesh can be placed by its parent bone.
            model.CopyAbsoluteBoneTransformsTo(transforms);

            // write
            foreach ( ModelMesh mesh in model.Meshes )
            {
               // Every mesh effect must be a BasicEffect, because the foreach cast throws on any
               // other type.
               foreach ( BasicEffect effect in mesh.Effects )
               {
                  effect.EnableDefaultLighting();
                  // XNA transforms row vectors left to right, so a vertex goes through its bone,
                  // is scaled, is rotated (the angles are stored in degrees: yaw about Y, pitch
                  // about X, roll about Z) and is then moved to Position.
                  effect.World = transforms[mesh.ParentBone.Index] *
                                 Matrix.CreateScale(m_WorldObjectList[objIndex].Scale) *
                                 Matrix.CreateFromYawPitchRoll(
                                    MathHelper.ToRadians(m_WorldObjectList[objIndex].YawY),
                                    MathHelper.ToRadians(m_WorldObjectList[objIndex].PitchX),
                                    MathHelper.ToRadians(m_WorldObjectList[objIndex].RollZ)) *
                                 Matrix.CreateTranslation(m_WorldObjectList[objIndex].Position);
                  effect.View = view;
                  effect.Projection = projection;
               }
               // Objects that use the same Model share its effects, so each object's World has to
               // be written just before its own Draw.
               mesh.Draw();
            }
         }
      }


      public void DrawViewObjects()
      {
         // compute camera matrices
         Matrix view = Matrix.CreateLookAt( m_Camera.WorldPosition, m_Camera.LookAtPosition, m_Camera.Up );
         Matrix projection = Matrix.CreatePerspectiveFieldOfView( m_Camera.FOV, m_Camera.AspectRatio, m_Camera.NearPlane, m_Camera.FarPlane );

         // write each active object
         for ( int objIndex = 0; objIndex < m_ViewObjectList.Count; objIndex++ )
         {
            // object is disabled
            if ( !(m_ViewObjectList[objIndex].IsActive) )
            {
               continue;
            }

            Model model = m_ViewObjectList[objIndex].ModelData;

            // compute object matrices
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            // write
            foreach ( ModelMesh mesh in model.Meshes )
            {
               foreach ( BasicEffect effect in mesh.Effects )
               {
                  effect.EnableDefaultLighting();
                  // The inverse view cancels the View set below, since Invert(view) * view is
                  // identity. Position, rotation and scale are therefore in camera space, and the
                  // model stays fixed on screen as the camera moves; for example, Position (0, 0,
                  // -5) sits five units in front of the camera.
                  effect.World = transforms[mesh.ParentBone.Index] *
                                 Matrix.CreateScale(m_ViewObjectList[objIndex].Scale) *
                                 Matrix.CreateFromYawPitchRoll(
                                    MathHelper.ToRadians(m_ViewObjectList[objIndex].YawY),
                                    MathHelper.ToRadians(m_ViewObjectList[objIndex].PitchX),
                                    MathHelper.ToRadians(m_ViewObjectList[objIndex].RollZ)) *
                                 Matrix.CreateTranslation(m_ViewObjectList[objIndex].Position) *
                                 Matrix.Invert( view );
                  effect.View = view;
                  effect.Projection = projection;
               }
               mesh.Draw();
            }
         }
      }


      /// <summary>
      /// Immediate mode sends each Draw to the device as it is called, so sprites layer in list
      /// order with later ones on top, each stretched to its Rect without a tint.
      /// </summary>
      public void DrawSprites()
      {
         // EndSpriteBatch restores the 3D blend and depth settings after End, so they survive
         // sprite drawing.
         m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
         // write each active object
         for ( int spriteIndex = 0; spriteIndex < m_SpriteList.Count; spriteIndex++ )
         {
            // object is disabled
            if ( !(m_SpriteList[spriteIndex].IsActive) )
            {
               continue;
            }

            m_SpriteBatch.Draw(m_SpriteList[spriteIndex].Texture, m_SpriteList[spriteIndex].Rect, Color.White);
         }
         EndSpriteBatch();
      }


      public void DrawText()
      {
         m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
         // write each active object
         for ( int textIndex = 0; textIndex < m_TextList.Count; textIndex++ )
         {
            // object is disabled
            if ( !(m_TextList[textIndex].IsActive) )
            {
               continue;
            }

            // With rotation 0 and the origin at Vector2.Zero, Position is the text's top-left
            // corner and Scale grows the text right and down.
            m_SpriteBatch.DrawString(m_TextList[textIndex].Font,
                                    m_TextList[textIndex].TextString,
                                    m_TextList[textIndex].Position,
                                    m_TextList[textIndex].Color,
                                    0.0f,
                                    Vector2.Zero,
                                    m_TextList[textIndex].Scale,
                                    SpriteEffects.None,
                                    0.0f);
         }
         EndSpriteBatch();
      }


      public void DrawBulletRays()
      {
         // compute camera matrices
         Matrix view = Matrix.CreateLookAt( m_Camera.WorldPosition, m_Camera.LookAtPosition, m_Camera.Up );
         Matrix projection = Matrix.CreatePerspectiveFieldOfView( m_Camera.FOV, m_Camera.AspectRatio, m_Camera.NearPlane, m_Camera.FarPlane );

         // update effect
         m_BulletRayEffect.View = view;
         m_BulletRayEffect.Projection = projection;

         // write each active object
         for ( int bulletIndex = 0; bulletIndex < m_BulletRayList.Count; bulletIndex++ )
         {
            // object is disabled
            if ( !(m_BulletRayList[bulletIndex].IsActive) )
            {
               continue;
            }

            // Caps Alpha at 1; values at or below 1 go to the effect unchanged.
            if ( m_BulletRayList[bulletIndex].Alpha > 1.0f )
            {
               m_BulletRayEffect.Alpha = 1.0f;
            }
            else
            {
               m_BulletRayEffect.Alpha = m_BulletRayList[bulletIndex].Alpha;
            }

            // Each pass is applied before drawing so that View, Projection and Alpha reach the
            // device.
            foreach (EffectPass pass in m_BulletRayEffect.CurrentTechnique.Passes)
            {
               pass.Apply();

               // Draws one line from the first two entries of LinePoints, so the array needs at
               // least two points; VertexPosition's declaration matches plain Vector3 data.
               m_Graphics.GraphicsDevice.DrawUserPrimitives<Vector3>( 
                  PrimitiveType.LineList,
                  m_BulletRayList[bulletIndex].LinePoints,
                  0,
                  1,
                  VertexPosition.VertexDeclaration );
            }
         }
      }


      /// <summary>
      /// Only valid after a Begin from DrawSprites or DrawText; SpriteBatch.End throws without one.
      /// </summary>
      private void EndSpriteBatch()
      {
         m_SpriteBatch.End();
         // SpriteBatch leaves its own blend state and depth testing off; put back the 3D states.
         m_Graphics.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
         m_Graphics.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
      }


      //  Properties
      public GraphicsDeviceManager DeviceManager
      {
         get { return m_Graphics; }
      }

      public ContentManager Content
      {
         get { return m_Content; }
      }

      public Camera CameraData
      {
         get { return m_Camera; }
      }

      public List<Object> WorldObjects
      {
         // Returns the live list, so objects added through it skip the sort that AddWorldObject
         // performs.
         get { return m_WorldObjectList; }
      }

      public List<BulletRay> BulletRayList
      {
         get { return m_BulletRayList; }
      }
   }
}
