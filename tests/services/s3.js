// S3's local replacement for runs and tests: s3rver on 127.0.0.1:4568, holding the bucket the editor
// publishes prototypes to. s3rver knows only its own access key, so the key that the program signs
// with (Brabedex.Scripts.Constants.AmazonAPIKeys) is registered with its account: node s3.js KEY_ID SECRET
'use strict';
const fs = require('fs');
const os = require('os');
const path = require('path');
const S3rver = require('s3rver');
const AWSAccount = require('s3rver/lib/models/account');

const [keyId, secret] = process.argv.slice(2);
// A new, empty store at each start.
const directory = path.join(os.tmpdir(), 'brabedex-s3rver');
fs.rmSync(directory, { recursive: true, force: true });
AWSAccount.DUMMY_ACCOUNT.createKeyPair(keyId, secret);
new S3rver({
  address: '127.0.0.1',
  port: 4568,
  silent: true,
  directory,
  configureBuckets: [{ name: 'prototype-bucket' }],
}).run();
